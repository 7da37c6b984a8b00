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

        /// <summary>A question is answered with its default button (None where it has none).</summary>
        public static DialogResult Show(string header, string message, MessageBoxImage image, DialogButtons buttons, DialogButtons defaultButton)
        {
            Console.Error.WriteLine(header + ": " + message);
            return defaultButton switch
            {
                DialogButtons.OK => DialogResult.OK,
                DialogButtons.Cancel => DialogResult.Cancel,
                DialogButtons.Yes => DialogResult.Yes,
                DialogButtons.No => DialogResult.No,
                _ => DialogResult.None
            };
        }
    }
}
