// Stand-in for DevExpress.Utils.Menu.DXMenuItem: a popup menu item; a click calls its handler with the item as sender.
using System;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        private readonly EventHandler click;

        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            this.click = click;
        }

        public string Caption { get; }

        public void OnClick()
        {
            click?.Invoke(this, EventArgs.Empty);
        }
    }
}
