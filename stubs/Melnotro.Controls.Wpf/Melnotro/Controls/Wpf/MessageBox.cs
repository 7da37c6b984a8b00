// Stand-in for the host's Melnotro.Controls.Wpf.MessageBox: no window; the text goes to the error stream and an
// OK/Cancel question is answered OK, so the caller goes on.
using System;
using System.Windows;
using Melnotro.Controls.Wpf.Dialogs;

namespace Melnotro.Controls.Wpf
{
    public static class MessageBox
    {
        public static string LastMessage { get; private set; }

        public static DialogResult Show(string header, string message, DialogButtons buttons, MessageBoxImage image, DialogButtons defaultButtons, DialogButtons acceptButtons)
        {
            Write(header, message);
            return DialogResult.OK;
        }

        public static void ShowError(string message, string caption) => Write(caption, message);

        /// <summary>A No/Yes question is answered with its default, No.</summary>
        public static bool ConfirmNoYes(string message, string caption, Window owner = null)
        {
            Write(caption, message);
            return false;
        }

        public static void ShowWarning(string message, string caption) => Write(caption, message);

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton buttons, MessageBoxImage image)
        {
            Write(caption, message);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton buttons, MessageBoxImage image, System.Windows.Window owner) =>
            Show(message, caption, buttons, image);

        public static void ShowInfo(string message, string caption) => Write(caption, message);

        private static void Write(string caption, string message)
        {
            LastMessage = message;
            Console.Error.WriteLine($"{caption}: {message}");
        }
    }
}
