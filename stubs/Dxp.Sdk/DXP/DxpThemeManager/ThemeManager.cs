// Stand-in for the host SDK's DXP.DxpThemeManager.ThemeManager: the host's current UI theme.
namespace DXP.DxpThemeManager
{
    public static class ThemeManager
    {
        public static UITheme Current { get; set; } = new UITheme("Light");

        public static UITheme CurrentUITheme() => Current;
    }
}
