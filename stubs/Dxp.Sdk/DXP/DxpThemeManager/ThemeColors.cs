// Stand-in for the host SDK's theme colors, which older callers reach as the class DXP.DxpThemeManager (here a namespace): the colors of the host's panels.
namespace DXP.DxpThemeManager
{
    public static class ThemeColors
    {
        public static System.Drawing.Color ColorPanelBody => System.Drawing.SystemColors.Control;

        /// <summary>The color the theme gives an element of a group; the stand-in theme gives none.</summary>
        public static bool GetElementColor(string group, string element, out System.Drawing.Color color)
        {
            color = System.Drawing.Color.Empty;
            return false;
        }
    }
}
