/*
 * Declares the ILibrarySplittingDialogViewModel interface, which requires no members of
 * implementers.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Sources
{
    public interface ILibrarySplittingDialogViewModel
    {
    }
}
