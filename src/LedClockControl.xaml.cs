/*
 * Sets up the LED clock face once, from values copied out of the shared view model at
 * construction. It scales the digit panel, recolours two resource brushes with ForeColor (one of
 * them at low opacity), and paints the background with a radial gradient that runs from
 * BacklightColor to black. Color is a struct, so later changes to ForeColor or BacklightColor
 * don't reach this control unless it is rebuilt. UpdateTransform can be called again to reapply
 * the scale.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace StandClock
{
    public partial class LedClockControl : UserControl
    {
        public LedClockControl()
        {
            InitializeComponent();
            // Uses LedTransform, which MainPage sets to 1 before it creates this control.
            UpdateTransform();

            // The `as` lookups mean a missing or differently typed resource skips its recolouring
            // instead of throwing.
            var solidColorBrush = LayoutRoot.Resources["ForegroundColorBrush"] as SolidColorBrush;
            if (solidColorBrush!=null)
            {
                solidColorBrush.Color = App.ViewModel.ForeColor;
                bellPath.Fill = solidColorBrush;
            }

            var foregroundDarkBrush = LayoutRoot.Resources["ForegroundColorDarkBrush"] as SolidColorBrush;
            if (foregroundDarkBrush != null)
            {
                Color color = App.ViewModel.ForeColor;
                // Only this local copy changes. An alpha of 34 out of 255 gives about 13% opacity:
                // a faint version of the foreground colour.
                color.A = 34;
                foregroundDarkBrush.Color = color;
            }

            RadialGradientBrush backlightBrush = new RadialGradientBrush();
            GradientStop backlightStop = new GradientStop();
            backlightStop.Offset = 0.0;
            backlightStop.Color = App.ViewModel.BacklightColor;
            backlightBrush.GradientStops.Add(backlightStop);
            GradientStop blackStop = new GradientStop();
            // The offset of 1.3 lies past the brush's 0–1 range, so pure black is never reached
            // inside the control. At the edge (offset 1) the colour is about 1/1.3 ≈ 77% of the
            // way from the backlight colour to black.
            blackStop.Offset = 1.3;
            blackStop.Color = Color.FromArgb(0xff, 0, 0, 0);
            backlightBrush.GradientStops.Add(blackStop);
            LayoutRoot.Background = backlightBrush;
        }

        public void UpdateTransform()
        {
            // The scale is centred on (240, 120), so that point stays fixed. With LedTransform 0.5
            // the digits shrink by half toward it; with 0, the double's default, they collapse to
            // nothing.
            digitsPanel.RenderTransform = new ScaleTransform { CenterX = 240, CenterY = 120, ScaleX = App.ViewModel.LedTransform, ScaleY = App.ViewModel.LedTransform};
        }
    }
}
