// Stand-in for DevExpress.Utils.Menu.SkinMenuManager: draws popup menus in a look and feel; here menus are plain context menus.
using DevExpress.LookAndFeel;

namespace DevExpress.Utils.Menu
{
    public class SkinMenuManager : IDXMenuManager
    {
        public SkinMenuManager(UserLookAndFeel lookAndFeel)
        {
        }
    }
}
