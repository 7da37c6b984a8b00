/*
 * Rebuilds the Recent grid on every initialization from the paths the recent projects provider
 * returns. Each path is resolved through the local projects provider and wrapped with the icon
 * provider. The selected project, or the pane when none is selected, goes to the shared selection
 * manager. Three default columns are set up in the constructor, and their state is loaded and
 * saved under the recent grid name.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// The Recent pane: the recently opened projects, in the order the host keeps them; a path
    /// that no longer holds a project is left out.
    /// </summary>
    public class RecentProjectsViewModel : GridPaneBaseViewModel
    {
        private readonly IRecentProjectsProvider recentProjectsProvider;
        private readonly ILocalProjectsProvider localProjectsProvider;
        private readonly IIconProvider iconProvider;
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        private readonly IUISettingsManager uiSettingsManager;
        private LocalProjectViewModel selectedProject;

        public RecentProjectsViewModel(IRecentProjectsProvider recentProjectsProvider, ILocalProjectsProvider localProjectsProvider, IIconProvider iconProvider,
            ISelectedItemManagerViewModel selectedItemManager, IUISettingsManager uiSettingsManager)
        {
            this.recentProjectsProvider = recentProjectsProvider;
            this.localProjectsProvider = localProjectsProvider;
            this.iconProvider = iconProvider;
            this.selectedItemManager = selectedItemManager;
            this.uiSettingsManager = uiSettingsManager;
            // The default columns are added without raising change events.
            Columns.AddRangeSuppressChangeEvents(
                new ColumnViewModel("Name") { Width = 300 },
                new ColumnViewModel("Path") { Width = 350 },
                new ColumnViewModel("LastModified", captionForMenu: "Last Modified") { Width = 150 });
        }

        public ObservableCollectionEx<LocalProjectViewModel> Projects { get; } = new ObservableCollectionEx<LocalProjectViewModel>();

        public LocalProjectViewModel SelectedProject
        {
            get => selectedProject;
            set => SetAndRun(ref selectedProject, value, OnSelectedChanged);
        }

        protected override Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            // The query is lazy and runs when the collection is replaced. A path for which
            // GetProjectByPath returns null drops out, and the surviving paths keep their order.
            var projects = recentProjectsProvider.GetProjectPathes()
                .Select(path => localProjectsProvider.GetProjectByPath(path))
                .Where(project => project != null)
                .Select(project => new LocalProjectViewModel(project, iconProvider));
            Projects.ReplaceAllSuppressChangeEvents(projects);
            // Republishes the current selection, since the list it was chosen from has just been
            // replaced.
            OnSelectedChanged();
            // The work is synchronous, so an already completed task is returned.
            return Task.FromResult(true);
        }

        internal override void LoadUISettings()
        {
            uiSettingsManager.LoadColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.RecentGrid);
        }

        internal override void SaveUISettings()
        {
            uiSettingsManager.SaveColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.RecentGrid);
        }

        /// <summary>
        /// With nothing selected, the pane itself counts as the selected entity.
        /// </summary>
        private void OnSelectedChanged()
        {
            selectedItemManager.Entity = (NotifyPropertyChangedBase)SelectedProject ?? this;
        }
    }
}
