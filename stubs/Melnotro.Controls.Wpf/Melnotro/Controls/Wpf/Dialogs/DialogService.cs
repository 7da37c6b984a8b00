// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.DialogService: no window; the loading dialog's text goes to the error stream.
using System;

namespace Melnotro.Controls.Wpf.Dialogs
{
    public static class DialogService
    {
        public static void ShowLoadingProgressDialog(string caption, string message, int progress)
        {
            Console.Error.WriteLine($"{caption} {message}".Trim());
        }

        public static void HideLoadingProgressDialog()
        {
        }

        /// <summary>No window: the dialog's title goes to the error stream and it is answered with its default button.</summary>
        public static DialogResult ShowDialogOkCancel(string title, DialogButtons defaultButton, object viewModel)
        {
            Console.Error.WriteLine(title);
            return defaultButton.HasFlag(DialogButtons.OK) ? DialogResult.OK : DialogResult.Cancel;
        }
    }
}
