/*
 * Declares the IEntityDetailsViewModel interface, which requires no members of implementers.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Entities
{
    public interface IEntityDetailsViewModel
    {
    }
}
