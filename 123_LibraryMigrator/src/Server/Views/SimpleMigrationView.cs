/*
 * Declares a WPF UserControl that implements ISimpleMigrationView and adds no members.
 */
using System.Windows.Controls;

namespace LibraryMigrator.Server.Views
{
    public class SimpleMigrationView : UserControl, ViewModels.Interfaces.Views.ISimpleMigrationView
    {
    }
}
