// Stand-in for DevExpress.Utils.Menu.IDXMenuManager: what draws a DXPopupMenu.
namespace DevExpress.Utils.Menu
{
    public interface IDXMenuManager
    {
    }
}
