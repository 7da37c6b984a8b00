/*
 * Shows the Microsoft.Win32 save or open dialog with the given filter. It returns the chosen path,
 * or null when ShowDialog returns false or null, as it does on cancel.
 */
using Microsoft.Win32;

namespace LibraryMigrator.Server.Services
{
    /// <summary>
    /// Asks through the WPF file dialogs.
    /// </summary>
    public class InteractionService : Interfaces.IInteractionService
    {
        public string AskSaveFileName(string filter)
        {
            var dialog = new SaveFileDialog { Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public string AskOpenFileName(string filter)
        {
            var dialog = new OpenFileDialog { Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
