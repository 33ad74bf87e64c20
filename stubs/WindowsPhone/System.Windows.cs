// Stand-in for Silverlight's System.Windows: the application object and the element tree, without layout or drawing.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class DependencyObject
    {
    }

    public class UIElement : DependencyObject
    {
        public Transform RenderTransform { get; set; }

        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The names that the XAML of the component rooted here registered.
        /// </summary>
        internal Dictionary<string, object> NameScope;

        internal readonly List<FrameworkElement> LogicalChildren = new List<FrameworkElement>();

        internal readonly List<Binding> Bindings = new List<Binding>();

        private object _dataContext;

        public string Name { get; set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public FrameworkElement Parent { get; private set; }

        /// <summary>
        /// Inherited from the nearest element above that has one; setting it refreshes the bindings at and below this element.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext ?? Parent?.DataContext; }
            set
            {
                _dataContext = value;
                RefreshBindings();
            }
        }

        private void RefreshBindings()
        {
            Bindings.ForEach(binding => binding.Refresh());
            LogicalChildren.ForEach(child => child.RefreshBindings());
        }

        /// <summary>
        /// Looks the name up in the name scope of the nearest component at or above this element.
        /// </summary>
        public object FindName(string name)
        {
            FrameworkElement element = this;
            while (element.NameScope == null && element.Parent != null)
                element = element.Parent;
            object found = null;
            element.NameScope?.TryGetValue(name, out found);
            return found;
        }

        internal void ReplaceChild(object oldChild, object newChild)
        {
            if (oldChild is FrameworkElement oldElement)
            {
                LogicalChildren.Remove(oldElement);
                oldElement.Parent = null;
            }
            if (newChild is FrameworkElement newElement)
            {
                LogicalChildren.Add(newElement);
                newElement.Parent = this;
            }
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Stands in for Silverlight's runtime XAML reader: applies the embedded XAML that the URI names to the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>
        /// Runs app code as the phone's UI thread does: an exception goes to UnhandledException, then ends the app.
        /// </summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Current?.UnhandledException?.Invoke(Current, new ApplicationUnhandledExceptionEventArgs(exception));
                throw;
            }
        }
    }
}
