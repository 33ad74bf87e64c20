// Stand-in for Silverlight's System.Windows.Navigation event arguments.
namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }

        public Uri Uri { get; private set; }
    }

    /// <summary>
    /// This stub lacks the Handled flag that Silverlight's NavigationFailedEventArgs has.
    /// </summary>
    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Exception exception, Uri uri)
        {
            Exception = exception;
            Uri = uri;
        }

        public Exception Exception { get; private set; }

        public Uri Uri { get; private set; }
    }
}
