using System;

namespace LibraryMigrator.Server.ViewModels.Interfaces.Views
{
    /// <summary>
    /// The migrator document's view, bound to its view model.
    /// </summary>
    public interface IAdvancedMigrationView
    {
        object DataContext { get; set; }

        event EventHandler ViewLoaded;
    }
}
