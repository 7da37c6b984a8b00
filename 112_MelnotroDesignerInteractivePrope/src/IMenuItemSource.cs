/*
 * Declares read-only checkable, checked and enabled states for a menu item.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IMenuItemSource
    {
        bool IsCheckable { get; }

        bool IsChecked { get; }

        bool IsEnabled { get; }
    }
}
