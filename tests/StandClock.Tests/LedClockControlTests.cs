/*
 * Checks that LedClockControl renders what its bound MainViewModel holds, by reading the visible
 * text with Screen.Read. It also checks that the colours and the digit scale come from the static
 * App.ViewModel.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PhoneHost;
using Xunit;

namespace StandClock.Tests
{
    public class LedClockControlTests
    {
        [Fact]
        public void TheFaceFollowsTheModel()
        {
            // Invariant culture fixes the day and month abbreviations used in the expected text.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var model = new MainViewModel();
            var clock = new LedClockControl { DataContext = model };

            model.Time = new DateTime(2026, 12, 16, 21, 5, 9);
            // The day name appears twice, once alone and once at the start of the date.
            Assert.Equal("21 : 05 : 09 WED WED, 16 DEC", Screen.Read(clock));

            model.Is24Hours = false;
            model.ShowSeconds = false;
            model.ShowDate = false;
            model.IsAlarmEnabled = true;
            model.Time = new DateTime(2026, 12, 17, 21, 5, 9);
            // For 21:05 the twelve-hour face shows "09" and PM; seconds and date are hidden, and
            // the bell path shows once the alarm is enabled.
            Assert.Equal("09 : 05 PM THU [bellPath]", Screen.Read(clock));
        }

        [Fact]
        public void ColoursAndScaleComeFromTheViewModel()
        {
            // These are set before the control is constructed, because the control reads them when
            // it is built.
            App.ViewModel.ForeColor = Color.FromArgb(255, 10, 20, 30);
            App.ViewModel.BacklightColor = Color.FromArgb(255, 40, 50, 60);
            App.ViewModel.LedTransform = 1;
            var clock = new LedClockControl();

            var root = (Grid)clock.FindName("LayoutRoot");
            var lit = (SolidColorBrush)root.Resources["ForegroundColorBrush"];
            Assert.Equal(App.ViewModel.ForeColor, lit.Color);
            // The dark brush is the fore colour with its alpha reduced to 34.
            Assert.Equal(Color.FromArgb(34, 10, 20, 30), ((SolidColorBrush)root.Resources["ForegroundColorDarkBrush"]).Color);
            Assert.Same(lit, ((Path)clock.FindName("bellPath")).Fill);
            Assert.Equal(new[] { (0.0, App.ViewModel.BacklightColor), (1.3, Color.FromArgb(255, 0, 0, 0)) },
                ((RadialGradientBrush)root.Background).GradientStops.Select(stop => (stop.Offset, stop.Color)));

            App.ViewModel.LedTransform = 0.5;
            // Changing LedTransform alone is not enough; UpdateTransform must be called for the
            // control to apply the new scale.
            clock.UpdateTransform();
            var scale = (ScaleTransform)((StackPanel)clock.FindName("digitsPanel")).RenderTransform;
            Assert.Equal((240.0, 120.0, 0.5, 0.5), (scale.CenterX, scale.CenterY, scale.ScaleX, scale.ScaleY));
        }
    }
}
