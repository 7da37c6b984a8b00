/*
 * Declares a WPF UserControl that implements ILibrarySplittingDialogView and adds no members.
 */
using System.Windows.Controls;

namespace LibraryMigrator.Server.Views.AdvancedMigrationTemplates
{
    public class LibrarySplittingDialogView : UserControl, ViewModels.Interfaces.Views.ILibrarySplittingDialogView
    {
    }
}
