using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.DataModel.Interfaces
{
    /// <summary>
    /// The library migrator's view provider (the toolbar of its documents), which the view plugin
    /// registers and this plugin's property provider hands to the panel.
    /// </summary>
    public interface ILibraryMigratorViewProvider : IViewProvider
    {
    }
}
