using DX = SharpDX.DirectWrite;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Maps WPF font stretches and weights to DirectWrite's, which share the OpenType values.
    /// </summary>
    public static class FontExtensions
    {
        public static DX.FontStretch ToDirectX(this System.Windows.FontStretch stretch)
        {
            return (DX.FontStretch)stretch.ToOpenTypeStretch();
        }

        public static DX.FontWeight ToDirectX(this System.Windows.FontWeight weight)
        {
            return (DX.FontWeight)weight.ToOpenTypeWeight();
        }
    }
}
