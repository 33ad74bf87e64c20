// Stand-in for Microsoft.Phone (the frame and the application service with its lifecycle events) and the
// phone toolkit's TransitionFrame. The host that stands in for the phone raises the lifecycle events.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : FrameworkElement
    {
        private object _content;

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public object Content
        {
            get { return _content; }
            set
            {
                ReplaceChild(_content, value);
                _content = value;
            }
        }

        /// <summary>
        /// Creates the page whose XAML the URI names, by that XAML's x:Class in the app's assembly.
        /// </summary>
        public bool Navigate(Uri source)
        {
            object page;
            try
            {
                Assembly assembly = Application.Current.GetType().Assembly;
                string pageClass = XamlLoader.Read(assembly, source).Attribute(XamlLoader.XamlNamespace + "Class").Value;
                page = Activator.CreateInstance(assembly.GetType(pageClass, true));
            }
            catch (Exception exception)
            {
                Exception cause = (exception as TargetInvocationException)?.InnerException ?? exception;
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(cause, source));
                return false;
            }
            // Unlike the phone's frame, which navigates asynchronously, this stub sets Content and
            // raises Navigated before Navigate returns.
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs(page, source));
            return true;
        }
    }

    public class PhoneApplicationPage : UserControl
    {
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
        public ActivatedEventArgs(bool isApplicationInstancePreserved)
        {
            IsApplicationInstancePreserved = isApplicationInstancePreserved;
        }

        public bool IsApplicationInstancePreserved { get; private set; }
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        /// <summary>
        /// The app's XAML creates the one service among its ApplicationLifetimeObjects.
        /// </summary>
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        /// <summary>
        /// In this stub the mode is only stored; on the phone, Disabled keeps the screen from
        /// locking while the user is idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// The phone raises these events itself; here nothing does until the host calls these
        /// methods.
        /// </summary>
        public void RaiseLaunching()
        {
            Application.Run(() => Launching?.Invoke(this, new LaunchingEventArgs()));
        }

        public void RaiseActivated(bool isApplicationInstancePreserved)
        {
            Application.Run(() => Activated?.Invoke(this, new ActivatedEventArgs(isApplicationInstancePreserved)));
        }

        public void RaiseDeactivated()
        {
            Application.Run(() => Deactivated?.Invoke(this, new DeactivatedEventArgs()));
        }

        public void RaiseClosing()
        {
            Application.Run(() => Closing?.Invoke(this, new ClosingEventArgs()));
        }
    }
}
