// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.PopupButton: a button that opens its menu control's context menu.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public class PopupButton : System.Windows.Controls.Button
    {
        /// <summary>The element whose context menu the button opens.</summary>
        public FrameworkElement MenuControl { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            OpenMenu();
        }

        protected virtual void OpenMenu()
        {
            if (MenuControl?.ContextMenu != null)
            {
                MenuControl.ContextMenu.PlacementTarget = this;
                MenuControl.ContextMenu.IsOpen = true;
            }
        }
    }
}
