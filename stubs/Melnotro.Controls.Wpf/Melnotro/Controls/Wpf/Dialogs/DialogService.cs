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
    }
}
