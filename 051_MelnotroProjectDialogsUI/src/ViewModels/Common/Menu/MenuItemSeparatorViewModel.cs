/*
 * Menu entry that always reports itself as a separator.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.Menu
{
    public class MenuItemSeparatorViewModel : MenuItemViewModelBase
    {
        public override bool IsSeparator { get { return true; } }
    }
}
