/*
 * Wraps the migrator service and a browse stage that the injected factory builds from it.
 * Selection changes in the browse stage are relayed as LibrarySelectionChanged. DataRefreshed
 * follows each reload of the browse list, both on view load and after an import. Export and import
 * ask for a path with an XML filter and do nothing if no path is chosen. Dispose unhooks the relay
 * handler, so the browse stage stops referencing this object through it.
 */
using System;
using System.Linq;
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Engine;
using LibraryMigrator.Engine.Interfaces;
using LibraryMigrator.Server.Services.Interfaces;

namespace LibraryMigrator.Server.ViewModels.AdvancedMigration
{
    /// <summary>
    /// The migrator document's view model: the source libraries, their selection and the
    /// configuration that is imported and exported.
    /// </summary>
    public class AdvancedMigrationViewModel : IDisposable
    {
        private const string ConfigurationFilter = "Library Migrator configuration (*.xml)|*.xml";

        private readonly ILibraryMigratorService migrator;
        private readonly IInteractionService interactionService;
        /// <summary>
        /// One instance per view model. It is returned whenever nothing is selected, so callers
        /// always get at least one entity.
        /// </summary>
        private readonly EmptyConfiguration emptyConfiguration = new EmptyConfiguration();

        public AdvancedMigrationViewModel(
            ILibraryMigratorService migrator,
            IInteractionService interactionService,
            Func<ILibraryMigratorService, IMigrationStage_BrowseViewModel> browseStageFactory)
        {
            this.migrator = migrator;
            this.interactionService = interactionService;
            Browse = browseStageFactory(migrator);
            Browse.SelectionChanged += BrowseSelectionChanged;
        }

        public event EventHandler LibrarySelectionChanged;

        public event EventHandler DataRefreshed;

        public IMigrationStage_BrowseViewModel Browse { get; }

        /// <summary>
        /// There is a configuration to export once a library is added.
        /// </summary>
        public bool CanExportConfiguration => migrator.Libraries.Count > 0;

        /// <summary>
        /// Import is offered at all times, even when no library has been added.
        /// </summary>
        public bool CanImportConfiguration => true;

        /// <summary>
        /// With no library selected, the empty configuration stands for the selection.
        /// </summary>
        public ILibraryMigratorEntity[] GetSelectedLibraries()
        {
            // Example: with two selected libraries, the array holds those two. With none, it holds
            // only emptyConfiguration and is never empty.
            return Browse.SelectedLibraries.Count == 0
                ? new ILibraryMigratorEntity[] { emptyConfiguration }
                : Browse.SelectedLibraries.ToArray();
        }

        public void AddLibraries(string[] libraryPathes)
        {
            // With BrowseSourceLibrariesViewModel, this reloads the list and selects the new
            // libraries, and the relay then raises LibrarySelectionChanged.
            Browse.AddLibraries(libraryPathes);
        }

        public void ExportConfiguration()
        {
            var fileName = interactionService.AskSaveFileName(ConfigurationFilter);
            if (fileName != null)
            {
                migrator.ExportConfiguration(fileName);
            }
        }

        public void ImportConfiguration()
        {
            var fileName = interactionService.AskOpenFileName(ConfigurationFilter);
            if (fileName != null)
            {
                migrator.ImportConfiguration(fileName);
                // The refresh runs after the import, so the browse list and the DataRefreshed
                // handlers see the migrator's libraries as they are after it.
                RefreshData();
            }
        }

        public void OnViewLoaded()
        {
            RefreshData();
        }

        public void Dispose()
        {
            Browse.SelectionChanged -= BrowseSelectionChanged;
        }

        private void RefreshData()
        {
            Browse.Refresh();
            DataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        private void BrowseSelectionChanged(object sender, EventArgs e)
        {
            LibrarySelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
