// Stand-in for the host SDK's theme colors, which older callers reach as the class DXP.DxpThemeManager (here a namespace): the colors of the host's panels.
namespace DXP.DxpThemeManager
{
    public static class ThemeColors
    {
        public static System.Drawing.Color ColorPanelBody => System.Drawing.SystemColors.Control;
    }
}
