// Stand-in for Silverlight's System.Windows.Media: colours, brushes and transforms as plain values; nothing is drawn.
using System.Collections.Generic;

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color(a, r, g, b);
        }
    }

    public static class Colors
    {
        public static Color Green { get; } = Color.FromArgb(0xff, 0, 0x80, 0);

        public static Color White { get; } = Color.FromArgb(0xff, 0xff, 0xff, 0xff);
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class GradientStop
    {
        public double Offset { get; set; }

        public Color Color { get; set; }
    }

    public class GradientStopCollection : List<GradientStop>
    {
    }

    public class RadialGradientBrush : Brush
    {
        public GradientStopCollection GradientStops { get; } = new GradientStopCollection();
    }

    public class Transform
    {
    }

    public class ScaleTransform : Transform
    {
        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public double ScaleX { get; set; } = 1;

        public double ScaleY { get; set; } = 1;
    }

    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            // This stub counts only children set through Content or Children; Silverlight walks
            // the visual tree, which also holds template-made elements.
            return (reference as FrameworkElement)?.LogicalChildren.Count ?? 0;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((FrameworkElement)reference).LogicalChildren[childIndex];
        }
    }
}
