/*
 * Wraps SharedWithMeFlatBrowseViewModel as the shared-with-me pane. The constructor gives the
 * inner pane a DelayedSearchBoxViewModel and three columns sorted by name, then makes it
 * CurrentView. Setting CurrentView copies its search box into this pane's TopBox, so navigation
 * from the box is forwarded. Changes to the search text filter the inner list. Initialization,
 * cancellation and UI settings are all delegated to the inner pane.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class SharedWithMePaneViewModel : MainPaneBaseViewModel
    {
        private readonly SharedWithMeFlatBrowseViewModel flatBrowseViewModel;
        private MainPaneBaseViewModel currentView;

        public SharedWithMePaneViewModel(SharedWithMeFlatBrowseViewModel flatBrowse)
        {
            flatBrowseViewModel = flatBrowse;
            // The inner TopBox must exist before CurrentView is set, or CurrentViewChanged would
            // copy a null search box.
            flatBrowseViewModel.TopBox = new DelayedSearchBoxViewModel();
            flatBrowseViewModel.TopBox.PropertyChanged += SearchBox_PropertyChanged;

            flatBrowseViewModel.Columns.AddRangeSuppressChangeEvents(new List<ColumnViewModel> {
                (new ColumnViewModel("Name", null, null) {Width = 460, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending}),
                (new ColumnViewModel("CreatedBy", "Created By", null) {Width = 150}),
                (new ColumnViewModel("CreatedAt", "Last Modified", null) {Width = 150})
            });

            CurrentView = flatBrowseViewModel;
        }

        private void SearchBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SearchText":
                    {
                        // SearchBox is the same object as the inner TopBox. Outside search mode, a
                        // text change restores the unfiltered list.
                        if (SearchBox.IsSearchMode)
                            flatBrowseViewModel.Search(SearchBox.SearchText);
                        else
                            flatBrowseViewModel.Search(string.Empty);
                        break;
                    }
            }
        }

        public MainPaneBaseViewModel CurrentView
        {
            get => currentView;
            set => SetAndRun(ref currentView, value, CurrentViewChanged);
        }

        /// <summary>
        /// Callers get the inner pane's running source, not the one this pane's own InitializeAsync
        /// creates.
        /// </summary>
        public override CancellationTokenSource CancellationSource => CurrentView.CancellationSource;

        private void CurrentViewChanged()
        {
            TopBox = CurrentView.SearchBox;
        }

        public override bool HasTopRowContent => true;

        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            if (CurrentView == null)
                CurrentView = flatBrowseViewModel;

            // Runs the inner pane's full InitializeAsync. Its exceptions are caught there, so they
            // set the inner pane's error state and not this one.
            await CurrentView.InitializeAsync();
        }

        internal override void LoadUISettings()
        {
            flatBrowseViewModel.LoadUISettings();
        }

        internal override void SaveUISettings()
        {
            flatBrowseViewModel.SaveUISettings();
        }
    }
}
