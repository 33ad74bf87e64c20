/*
 * Checks MainViewModel on its own: LoadData applying a settings file written through AppSettings,
 * including what happens with unknown titles and a missing flag. It also checks how Time becomes
 * the hour, minute, second, AM/PM, date and day-of-week properties, and that setting
 * CurrentClockTheme raises a change notification. LoadFrom writes the file that a new model's
 * LoadData then reads, so each test controls exactly which keys are present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace StandClock.Tests
{
    public class MainViewModelTests
    {
        /// <summary>
        /// Each entry is a key and a value joined by "="; the first three entries are the titles
        /// that the unknown-title test replaces.
        /// </summary>
        private static readonly string[] Saved =
        {
            "Theme=LCD 黑蓝", "RingTheme=Cuckoo", "SnoozeInterval=15 Minutes", "Is24HoursClock=False",
            "ShowSeconds=False", "ShowDate=False", "IsAlarmEnabled=True", "AlarmTime=06:45"
        };

        private static MainViewModel LoadFrom(IEnumerable<string> pairs)
        {
            AppSettings settings = AppSettings.GetSettings();
            // Clearing removes keys left in the shared settings by earlier tests, so only the
            // given pairs reach the file.
            settings.Clear();
            foreach (string pair in pairs)
                settings[pair.Split('=')[0]] = pair.Split('=')[1];
            settings.WriteConfig(AppTests.SettingsFile);
            var model = new MainViewModel();
            model.LoadData();
            return model;
        }

        [Fact]
        public void LoadDataAppliesTheSavedSettings()
        {
            MainViewModel model = LoadFrom(Saved);

            Assert.Equal(new[] { "LCD 黑蓝", "Cuckoo", "15 Minutes" },
                new[] { model.CurrentClockTheme.Title, model.CurrentRingTheme.Title, model.CurrentSnoozeInterval.Title });
            // The snooze interval in minutes matches the "15 Minutes" title.
            Assert.Equal(15, model.CurrentSnoozeInterval.Interval);
            Assert.False(model.Is24Hours || model.ShowSeconds || model.ShowDate);
            Assert.True(model.IsAlarmEnabled);
            // Only the time of day is compared; the date part of AlarmTime is not checked.
            Assert.Equal(new TimeSpan(6, 45, 0), model.AlarmTime.TimeOfDay);
            Assert.Equal(new[] { 2, 7, 6 }, new[] { model.Themes.Count, model.RingThemes.Count, model.SnoozeIntervals.Count });
        }

        [Fact]
        public void LoadDataKeepsTheFirstEntryForAnUnknownTitleAndRejectsAMissingFlag()
        {
            // Skip(3) drops the saved Theme, RingTheme and SnoozeInterval, and titles that match
            // no list entry are added in their place.
            MainViewModel model = LoadFrom(Saved.Skip(3).Concat(new[] { "Theme=Neon", "RingTheme=Siren", "SnoozeInterval=1 Hour" }));
            Assert.Same(model.Themes[0], model.CurrentClockTheme);
            Assert.Same(model.RingThemes[0], model.CurrentRingTheme);
            Assert.Same(model.SnoozeIntervals[0], model.CurrentSnoozeInterval);

            // With ShowDate missing from the file, LoadData throws a FormatException.
            Assert.Throws<FormatException>(() => LoadFrom(Saved.Where(pair => !pair.StartsWith("ShowDate"))));
        }

        [Fact]
        public void TimeShowsHoursInEitherClockTheDateAndTheDay()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var model = new MainViewModel { Time = new DateTime(2026, 12, 16, 21, 5, 9) };
            // In 24-hour mode AmPm is empty, and the date text is the day, the day of the month
            // and the month in capitals.
            Assert.Equal(new[] { "21", "", "05", "09", "WED, 16 DEC" }, new[] { model.Hours, model.AmPm, model.Minutes, model.Seconds, model.Date });
            // Wednesday counts as day 3, because numbering starts at Monday as 1.
            Assert.Equal(3, model.DayNumber);
            Assert.Equal(new[] { false, false, true, false, false, false, false },
                new[] { model.Is1, model.Is2, model.Is3, model.Is4, model.Is5, model.Is6, model.Is7 });

            model.Is24Hours = false;
            model.Time = new DateTime(2026, 12, 17, 9, 5, 9);
            // In twelve-hour mode the hour is zero-padded: 9:05 shows "09" and AM, and 21:05 shows
            // "09" and PM.
            Assert.Equal(new[] { "09", "AM" }, new[] { model.Hours, model.AmPm });
            model.Time = new DateTime(2026, 12, 17, 21, 5, 9);
            Assert.Equal(new[] { "09", "PM" }, new[] { model.Hours, model.AmPm });
            // The day flags follow the new Time: Thursday sets Is4 and clears Is3.
            Assert.True(model.Is4 && !model.Is3);
        }

        [Fact]
        public void SundayIsTheSeventhDay()
        {
            var model = new MainViewModel { Time = new DateTime(2026, 12, 13, 8, 0, 0) };
            // Sunday is numbered 7, not 0 as in DayOfWeek.
            Assert.Equal(7, model.DayNumber);
            Assert.True(model.Is7 && !model.Is1);
        }

        [Fact]
        public void CurrentClockThemeRaisesItsOwnName()
        {
            var model = new MainViewModel();
            var changed = new List<string>();
            model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            model.CurrentClockTheme = new ClockTheme();
            // Exactly one notification is raised, and it carries the property's own name.
            Assert.Equal(new[] { "CurrentClockTheme" }, changed);
        }
    }
}
