/*
 * Drives App through the phone lifecycle events raised on PhoneApplicationService.Current and
 * checks the effects: the idle mode, the analytics session counter, the static App.ViewModel and
 * the settings file that AppSettings reads back from isolated storage. Launch resets the state a
 * first run would see and then raises Launching, so every test starts from the defaults.
 * ReadSettings reloads the file so a test sees what was actually written rather than what is held
 * in memory. These tests share static state and the store with the other test classes, so the
 * assembly attribute below runs them one at a time.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Phone.Shell;
using PhoneHost;
using Xunit;

// The tests share one isolated store, the static App.ViewModel and AppSettings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StandClock.Tests
{
    public class AppTests
    {
        /// <summary>
        /// MainViewModelTests writes this same file name so that LoadData finds its values, so it
        /// has to match the name App reads and writes.
        /// </summary>
        internal const string SettingsFile = "Settings1.1.1.xml";

        /// <summary>
        /// Starts the app as on a phone where it was never run: no settings file, no view model yet.
        /// </summary>
        internal static App Launch()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // Deleting the file first makes the launch see no saved settings, so it loads and
            // writes the defaults.
            if (store.FileExists(SettingsFile))
                store.DeleteFile(SettingsFile);
            // Without this, App.ViewModel would still hold an earlier test's model, already
            // loaded, and the launch would reuse it.
            ForgetViewModel();
            var app = new App();
            // The App is created before Launching is raised, so whatever it attaches to the
            // service's events is already in place.
            PhoneApplicationService.Current.RaiseLaunching();
            return app;
        }

        /// <summary>
        /// Drops App's view model, as a process that the phone ended would.
        /// </summary>
        private static void ForgetViewModel()
        {
            // GetField returns null if the private static field is renamed, and SetValue then
            // throws a NullReferenceException.
            typeof(App).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        internal static AppSettings ReadSettings()
        {
            AppSettings settings = AppSettings.GetSettings();
            // Fails the test if ReadConfig returns false, for example when no settings file was
            // written.
            Assert.True(settings.ReadConfig(SettingsFile));
            return settings;
        }

        [Fact]
        public void LaunchKeepsTheScreenOnLoadsAndWritesTheDefaults()
        {
            // The session counter is static and grows across tests, so only the increase caused by
            // this launch is checked.
            int sessions = FlurryWP7SDK.Api.SessionsStarted;
            Launch();

            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            Assert.True(App.ViewModel.IsDataLoaded);
            Assert.Equal(sessions + 1, FlurryWP7SDK.Api.SessionsStarted);
            AppSettings settings = ReadSettings();
            // The defaults are written as lowercase "true" and "false", while saving after a
            // change writes "True" and "False".
            Assert.Equal(new[] { "Old Clock", "Never", "LCD 黑蓝", "true", "true", "true", "false" },
                new[] { "RingTheme", "SnoozeInterval", "Theme", "ShowSeconds", "ShowDate", "Is24HoursClock", "IsAlarmEnabled" }
                    .Select(key => settings[key]));
        }

        [Fact]
        public void AFirstLaunchAppliesTheDefaultsItWrites()
        {
            Launch();
            Assert.Equal(new[] { "Old Clock", "Never", "LCD 黑蓝" }, new[]
            {
                App.ViewModel.CurrentRingTheme.Title, App.ViewModel.CurrentSnoozeInterval.Title, App.ViewModel.CurrentClockTheme.Title
            });

            // Closing writes the settings, so the file must now hold the same titles the view
            // model applied.
            PhoneApplicationService.Current.RaiseClosing();
            AppSettings settings = ReadSettings();
            Assert.Equal(new[] { "Old Clock", "Never", "LCD 黑蓝" }, new[] { settings["RingTheme"], settings["SnoozeInterval"], settings["Theme"] });
        }

        [Fact]
        public void SuspendAndCloseSaveTheChangedSettings()
        {
            Launch();
            App.ViewModel.ShowSeconds = false;
            // Deactivation on its own already saves the change.
            PhoneApplicationService.Current.RaiseDeactivated();
            Assert.Equal("False", ReadSettings()["ShowSeconds"]);

            App.ViewModel.IsAlarmEnabled = true;
            App.ViewModel.AlarmTime = new DateTime(2026, 12, 13, 6, 45, 0);
            PhoneApplicationService.Current.RaiseClosing();
            AppSettings settings = ReadSettings();
            Assert.Equal("True", settings["IsAlarmEnabled"]);
            // AlarmTime is stored as a short time string in the current culture, so the expected
            // value is formatted the same way instead of being a literal.
            Assert.Equal(App.ViewModel.AlarmTime.ToShortTimeString(), settings["AlarmTime"]);
        }

        [Fact]
        public void ResumeReloadsOnlyAnInstanceThatWasNotPreserved()
        {
            Launch();
            int sessions = FlurryWP7SDK.Api.SessionsStarted;
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
            // A preserved instance only gets the idle mode turned off again: no new session starts
            // and the loaded view model is kept, as the unchanged theme count shows.
            PhoneApplicationService.Current.RaiseActivated(true);
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            Assert.Equal(sessions, FlurryWP7SDK.Api.SessionsStarted);
            Assert.Equal(2, App.ViewModel.Themes.Count);

            // Clearing the model imitates a process the phone ended, so Activated(false) has to
            // load it again and start a session.
            ForgetViewModel();
            PhoneApplicationService.Current.RaiseActivated(false);
            Assert.True(App.ViewModel.IsDataLoaded);
            Assert.Equal(sessions + 1, FlurryWP7SDK.Api.SessionsStarted);
        }

        [Fact]
        public void StartShowsTheClockAndTheTimerMovesIt()
        {
            App app = Launch();
            Assert.True(app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative)));
            Assert.Same(app.RootFrame, app.RootVisual);

            DateTime shown = App.ViewModel.Time;
            // The rendered text starts with the hours, a spaced colon and the minutes.
            Assert.StartsWith(App.ViewModel.Hours + " : " + App.ViewModel.Minutes + " ", Screen.Read(app.RootVisual));
            // Waits up to two seconds for a timer tick to update Time.
            Assert.True(SpinWait.SpinUntil(() => App.ViewModel.Time != shown, 2000));
        }

        [Fact]
        public void FailuresChangeNothingWithoutADebugger()
        {
            var app = new App();
            // Navigating to a page that does not exist returns false and leaves RootVisual unset.
            Assert.False(app.RootFrame.Navigate(new Uri("/Missing.xaml", UriKind.Relative)));
            Assert.Null(app.RootVisual);

            var failure = new InvalidOperationException();
            PhoneApplicationService.Current.Launching += (sender, e) => throw failure;
            // The handler's exception comes out of RaiseLaunching as the same object, not wrapped.
            Assert.Same(failure, Assert.Throws<InvalidOperationException>(() => PhoneApplicationService.Current.RaiseLaunching()));
        }
    }
}
