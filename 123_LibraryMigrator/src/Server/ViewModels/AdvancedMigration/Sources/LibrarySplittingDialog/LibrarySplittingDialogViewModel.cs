/*
 * Declares LibrarySplittingDialogViewModel implementing ILibrarySplittingDialogViewModel, with no
 * members of its own.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Sources.LibrarySplittingDialog
{
    public class LibrarySplittingDialogViewModel : ILibrarySplittingDialogViewModel
    {
    }
}
