// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Converters.SolidColorBrushToUIntConverter: a colour packed with red in the low byte, to a brush and back.
using System.Windows.Media;

namespace Melnotro.Controls.Wpf.Converters
{
    public static class SolidColorBrushToUIntConverter
    {
        public static SolidColorBrush ConvertToBrush(uint color) =>
            new SolidColorBrush(Color.FromRgb((byte)color, (byte)(color >> 8), (byte)(color >> 16)));

        public static uint ConvertToUint(SolidColorBrush brush) =>
            brush == null ? 0u : brush.Color.R | (uint)brush.Color.G << 8 | (uint)brush.Color.B << 16;
    }
}
