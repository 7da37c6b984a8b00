/*
 * Declares the ISimpleMigrationView interface, which requires no members of its implementers.
 */
namespace LibraryMigrator.Server.ViewModels.Interfaces.Views
{
    public interface ISimpleMigrationView
    {
    }
}
