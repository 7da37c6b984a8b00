/*
 * Gives the managed grid the same folder-before-project ordering: while attached, it settles mixed
 * folder and project pairs and leaves all other pairs to the grid.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities {
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Xpf.Grid;

    public class ManagedEntitySortingBehavior : Behavior<GridControl> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.CustomColumnSort += OnCustomColumnSort;
        }

        protected override void OnDetaching() {
            AssociatedObject.CustomColumnSort -= OnCustomColumnSort;
            base.OnDetaching();
        }

        void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e) {
            // ItemsSource must be an ObservableCollectionEx of ManagedEntityViewModel, or this
            // cast throws during sorting.
            var entities = (Controls.Wpf.ObservableCollectionEx<ManagedEntityViewModel>)AssociatedObject.ItemsSource;

            if (entities[e.ListSourceRowIndex1] is FolderViewModel &&
                entities[e.ListSourceRowIndex2] is ProjectViewModel) {
                e.Result = -1;
                e.Handled = true;
            }

            // The mirror case returns 1, so swapping the two rows gives the opposite answer.
            if (entities[e.ListSourceRowIndex1] is ProjectViewModel &&
                entities[e.ListSourceRowIndex2] is FolderViewModel) {
                e.Result = 1;
                e.Handled = true;
            }
        }
    }
}
