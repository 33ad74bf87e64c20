using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace StandClock
{
    public partial class App : Application
    {
        /// <summary>
        /// Created lazily by the ViewModel getter; every page and control shares this one instance,
        /// so settings read in LoadData are visible everywhere.
        /// </summary>
        private static MainViewModel viewModel;

        private bool phoneApplicationInitialized;

        /// <summary>
        /// Gets or sets the root frame of the Windows Phone implementation.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public static MainViewModel ViewModel
        {
            get
            {
                // Not thread-safe: two threads reading ViewModel before it is set could each build
                // a separate instance.
                if (viewModel == null)
                    viewModel = new MainViewModel();
                return viewModel;
            }
        }

        // Constructor
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Left empty; no debug-only settings are applied.
            if (Debugger.IsAttached)
            {
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Turned off on launch so the phone never dims or locks while the clock is showing; it
            // has to be set again on activation.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            // The ViewModel getter may already have loaded data when a page was created, and
            // LoadData appends to its lists, so a second call would add duplicate themes and
            // intervals.
            if (!ViewModel.IsDataLoaded)
            {
                ViewModel.LoadData();
            }
            // Called on both fresh launch and non-preserved activation, so each of those starts a
            // new analytics session.
            SendAnalyticsRequest();
        }

        private static void SendAnalyticsRequest()
        {
            FlurryWP7SDK.Api.StartSession("YOUR_FLURRY_API_KEY");            
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Set again before the early return because a preserved instance keeps its objects but
            // not this idle setting.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            // When the instance was preserved, the view model and its lists are still in memory,
            // so reloading and a new analytics session are skipped.
            if (e.IsApplicationInstancePreserved) return;

            if (!ViewModel.IsDataLoaded)
            {
                ViewModel.LoadData();
            }
            SendAnalyticsRequest();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Saved on deactivation as well as closing, because a deactivated app may be ended
            // without ever reaching Closing.
            ViewModel.SaveData();
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            ViewModel.SaveData();
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // Avoid double-initialization
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            // RootVisual is assigned only after the first navigation, which keeps the splash
            // screen up until the first page is ready.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
