/*
 * Declares the IComponentTypeBrowserViewModel interface, which requires no members of
 * implementers.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview
{
    public interface IComponentTypeBrowserViewModel
    {
    }
}
