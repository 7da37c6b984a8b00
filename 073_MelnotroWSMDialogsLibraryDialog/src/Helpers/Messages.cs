/*
 * Logs the caption, if it is not blank, and then the text at debug level, then shows both in a
 * modal OK box with an error icon.
 */
using System.Windows;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using MessageBox = Melnotro.Controls.Wpf.MessageBox;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Helpers
{
    public static class Messages
    {
        public static void ShowError(string argText, string argCaption = "")
        {
            if (!string.IsNullOrWhiteSpace(argCaption))
            {
                Logger.Debug(argCaption);
            }
            Logger.Debug(argText);
            MessageBox.Show(argText, argCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
