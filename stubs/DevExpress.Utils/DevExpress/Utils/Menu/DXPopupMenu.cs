// Stand-in for DevExpress.Utils.Menu.DXPopupMenu: a popup menu; here shown as a plain context menu.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// Show ignores its manager argument and of Appearance uses only BackColor, showing a plain
    /// WinForms context menu, unlike DevExpress, which draws the menu through the manager in its
    /// skin.
    /// </summary>
    public class DXPopupMenu
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();

        public void Show(IDXMenuManager manager, Control control, Point position)
        {
            var menu = new ContextMenuStrip { BackColor = Appearance.BackColor };
            foreach (DXMenuItem item in Items)
            {
                menu.Items.Add(item.Caption, null, (sender, e) => item.OnClick());
            }
            menu.Show(control, position);
        }
    }
}
