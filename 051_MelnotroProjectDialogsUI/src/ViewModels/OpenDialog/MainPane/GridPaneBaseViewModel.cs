using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// A pane that shows its entities in a grid; panes that show the same grid share one column
    /// collection.
    /// </summary>
    public abstract class GridPaneBaseViewModel : MainPaneBaseViewModel
    {
        private ObservableCollectionEx<ColumnViewModel> columns = new ObservableCollectionEx<ColumnViewModel>();

        public ObservableCollectionEx<ColumnViewModel> Columns
        {
            get => columns;
            set => Set(ref columns, value);
        }
    }
}
