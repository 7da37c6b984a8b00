/*
 * Hooks a DevExpress grid's CustomColumnSort event while attached, so folders are placed ahead of
 * projects on any column. Pairs of the same kind are left to the grid's own comparison.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Xpf.Grid;

    public class LocalEntitySortingBehavior : Behavior<GridControl> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.CustomColumnSort += OnCustomColumnSort;
        }

        protected override void OnDetaching() {
            AssociatedObject.CustomColumnSort -= OnCustomColumnSort;
            base.OnDetaching();
        }

        void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e) {
            // The cast requires ItemsSource to be an ObservableCollectionEx of
            // LocalEntityViewModel, or it throws during sorting. ListSourceRowIndex values index
            // that source collection, not visible row positions.
            var entities = (Controls.Wpf.ObservableCollectionEx<LocalEntityViewModel>)AssociatedObject.ItemsSource;

            // A Result of -1 puts the first row before the second, and Handled makes the grid use
            // it. When neither test matches, as with two folders, Handled stays false and the grid
            // compares the column values.
            if (entities[e.ListSourceRowIndex1] is LocalFolderViewModel &&
                entities[e.ListSourceRowIndex2] is LocalProjectViewModel) {
                e.Result = -1;
                e.Handled = true;
            }

            if (entities[e.ListSourceRowIndex1] is LocalProjectViewModel &&
                entities[e.ListSourceRowIndex2] is LocalFolderViewModel) {
                e.Result = 1;
                e.Handled = true;
            }
        }
    }
}
