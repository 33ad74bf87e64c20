// Stand-in for Microsoft.Phone (the frame and the application service with its lifecycle events) and the
// phone toolkit's TransitionFrame. The host that stands in for the phone raises the lifecycle events.
using System;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : FrameworkElement
    {
        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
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

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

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
