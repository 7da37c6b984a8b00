// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Helpers.DpiHelper: device pixels to WPF units and back, at the system DPI.
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf.Helpers
{
    public static class DpiHelper
    {
        private static Matrix ToDevice
        {
            get
            {
                var source = PresentationSource.FromVisual(Application.Current?.MainWindow);
                return source?.CompositionTarget?.TransformToDevice ?? Matrix.Identity;
            }
        }

        public static double ScaleFor(Visual visual)
        {
            var source = visual == null ? null : PresentationSource.FromVisual(visual);
            return (source?.CompositionTarget?.TransformToDevice ?? ToDevice).M11;
        }

        public static Point DevicePixelsToLogical(Point point)
        {
            var matrix = ToDevice;
            matrix.Invert();
            return matrix.Transform(point);
        }

        public static Size LogicalSizeToDevice(Size size)
        {
            var matrix = ToDevice;
            return new Size(size.Width * matrix.M11, size.Height * matrix.M22);
        }
    }
}
