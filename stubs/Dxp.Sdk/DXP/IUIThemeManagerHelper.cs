// Stand-in for the host SDK's DXP.IUIThemeManagerHelper: calls on the theme manager.
namespace DXP
{
    public static class IUIThemeManagerHelper
    {
        public static IUITheme CurrentUITheme(IUIThemeManager manager) => manager?.GetCurrentUITheme();

        public static IUITheme CurrentUITheme(object manager) => CurrentUITheme(manager as IUIThemeManager);
    }
}
