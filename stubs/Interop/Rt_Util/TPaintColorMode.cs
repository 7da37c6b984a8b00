// Stand-in for the host's interop enum Rt_Util.TPaintColorMode.
namespace Rt_Util
{
    public enum TPaintColorMode
    {
        ePaintColorMode_FullColor,
        ePaintColorMode_Color,
        ePaintColorMode_GrayScale,
        ePaintColorMode_Monochrome,
        ePaintColorMode_MonochromeBackground,
        Grayscale = ePaintColorMode_GrayScale,
        BlackWhite = ePaintColorMode_Monochrome,
        eTrueColor = ePaintColorMode_FullColor,
        eMonochromeColor = ePaintColorMode_GrayScale,
        eBlackAndWhite = ePaintColorMode_Monochrome,
        Normal = ePaintColorMode_FullColor,
        Monochrome = ePaintColorMode_GrayScale,
        eColorMode_Normal = ePaintColorMode_FullColor,
        Placeholder = ePaintColorMode_MonochromeBackground + 1
    }
}
