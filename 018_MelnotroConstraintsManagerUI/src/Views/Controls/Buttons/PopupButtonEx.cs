/*
 * Opens a popup button's context menu directly below the button, with the menu's right edge
 * aligned to the button's right edge.
 */
using System.Windows;
using Melnotro.Controls.Wpf;
using ContextMenu = Melnotro.Controls.Wpf.ContextMenu;
using ItemsControl = System.Windows.Controls.ItemsControl;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Buttons
{
    public class PopupButtonEx : PopupButton
    {
        protected override void OpenMenu()
        {
            // A missing menu, or one with no items, leaves the button without a popup.
            if (MenuControl?.ContextMenu is ContextMenu menu && menu.HasItems)
            {
                menu.PlacementTarget = this;
                menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
                // With StaysOpen false, the menu closes when the user clicks outside it.
                menu.StaysOpen = false;
                // For example, a 100-wide button with Padding.Right 4 and a 60-wide menu places
                // the menu at x 44 and at y equal to the button's height. The menu's right side
                // then ends 4 past the button's right edge.
                menu.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => new[]
                {
                    new System.Windows.Controls.Primitives.CustomPopupPlacement
                    {
                        Point =
                            new Point(
                                targetSize.Width - popupSize.Width + Padding.Right,
                                targetSize.Height)
                    }
                };
                menu.IsOpen = true;
            }
        }
    }
}
