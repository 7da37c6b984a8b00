/*
 * Holds one ManagedBrowseKind choice and raises a property change through Set when the value
 * changes.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class ManagedBrowseKindSelectorViewModel : NotifyPropertyChangedBase
    {
        private ManagedBrowseKind browseKind;

        public ManagedBrowseKind BrowseKind
        {
            get => browseKind;
            set => Set(ref browseKind, value);
        }
    }
}
