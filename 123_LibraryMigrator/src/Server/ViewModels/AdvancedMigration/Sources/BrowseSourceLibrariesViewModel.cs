/*
 * Keeps an observable copy of the migrator's libraries and a separate selection list. It raises
 * SelectionChanged whenever Select replaces that list. AddLibraries hands each path to the
 * migrator, reloads the copy, and then selects exactly the entities the migrator returned. Refresh
 * rebuilds the copy and reselects the remaining entities, but only if some selected entity is
 * gone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Engine.Interfaces;
using LibraryMigrator.Server.ViewModels.Interfaces.Views;

namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Sources
{
    /// <summary>
    /// Lists the libraries the migrator holds; libraries just added become the selection.
    /// </summary>
    public class BrowseSourceLibrariesViewModel : IMigrationStage_BrowseViewModel
    {
        private readonly ILibraryMigratorService migrator;
        private readonly Func<ILibrarySplittingDialogViewModel> splittingDialogViewModelFactory;
        private readonly Func<ILibrarySplittingDialogView> splittingDialogViewFactory;
        /// <summary>
        /// Select replaces this list rather than changing it, so a list obtained earlier from
        /// SelectedLibraries keeps its old contents.
        /// </summary>
        private List<ILibraryMigratorEntity> selectedLibraries = new List<ILibraryMigratorEntity>();

        public BrowseSourceLibrariesViewModel(
            ILibraryMigratorService migrator,
            Func<ILibrarySplittingDialogViewModel> splittingDialogViewModelFactory,
            Func<ILibrarySplittingDialogView> splittingDialogViewFactory)
        {
            this.migrator = migrator;
            this.splittingDialogViewModelFactory = splittingDialogViewModelFactory;
            this.splittingDialogViewFactory = splittingDialogViewFactory;
        }

        public event EventHandler SelectionChanged;

        public ObservableCollection<ILibraryMigratorEntity> Libraries { get; } = new ObservableCollection<ILibraryMigratorEntity>();

        public IReadOnlyList<ILibraryMigratorEntity> SelectedLibraries => selectedLibraries;

        public void AddLibraries(IEnumerable<string> libraryPaths)
        {
            // ToList makes every AddLibrary call run now, before Refresh, so the reload already
            // includes all the new libraries.
            var added = libraryPaths.Select(migrator.AddLibrary).ToList();
            Refresh();
            Select(added);
        }

        /// <summary>
        /// Reloads the list from the migrator; selected libraries it no longer holds leave the selection.
        /// </summary>
        public void Refresh()
        {
            // Clearing and re-adding raises a Reset and then one Add per library on the observable
            // collection.
            Libraries.Clear();
            foreach (var library in migrator.Libraries)
            {
                Libraries.Add(library);
            }

            // Example: the selection is {A, B} and the migrator now holds {A, C}. B is missing, so
            // the selection becomes {A} and SelectionChanged fires. When nothing is missing, no
            // event is raised.
            if (selectedLibraries.Any(library => !Libraries.Contains(library)))
            {
                Select(selectedLibraries.Where(Libraries.Contains));
            }
        }

        public void Select(IEnumerable<ILibraryMigratorEntity> libraries)
        {
            selectedLibraries = libraries.ToList();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
