using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Server.ViewModels.AdvancedMigration
{
    /// <summary>
    /// The stage that lists the source libraries and the ones the user selected.
    /// </summary>
    public interface IMigrationStage_BrowseViewModel
    {
        event EventHandler SelectionChanged;

        ObservableCollection<ILibraryMigratorEntity> Libraries { get; }

        IReadOnlyList<ILibraryMigratorEntity> SelectedLibraries { get; }

        void AddLibraries(IEnumerable<string> libraryPaths);

        void Refresh();
    }
}
