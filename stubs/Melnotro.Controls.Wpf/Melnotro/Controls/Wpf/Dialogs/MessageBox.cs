// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.MessageBox: no window; the text goes to the error stream and the question is answered with its default button.
using System;
using System.Windows;

namespace Melnotro.Controls.Wpf.Dialogs
{
    public static class MessageBox
    {
        public static DialogResult Show(string caption, string message, DialogButtons defaultButton, MessageBoxImage image, params DialogButtons[] buttons)
        {
            Console.Error.WriteLine(caption + ": " + message);
            return defaultButton.HasFlag(DialogButtons.OK) ? DialogResult.OK : DialogResult.Cancel;
        }
    }
}
