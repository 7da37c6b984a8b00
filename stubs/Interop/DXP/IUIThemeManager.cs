// Stand-in for the host's interop interface DXP.IUIThemeManager: the host's UI themes.
namespace DXP
{
    public interface IUIThemeManager
    {
        IUITheme GetCurrentUITheme();
    }
}
