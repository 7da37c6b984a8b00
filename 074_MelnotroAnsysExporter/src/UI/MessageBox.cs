/*
 * Error throws an exception carrying the message by default, or shows a modal error box when
 * raiseException is false. Info always shows an information box.
 */
using System;
using System.Windows;

namespace Melnotro.Ansys.Exporter.UI
{
    internal static class MessageBox
    {
        internal static void Error(string message, bool raiseException = true)
        {
            if (raiseException)
                throw new Exception(message);

            Melnotro.Controls.Wpf.MessageBox.Show(message, "Ansys EDB export",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        internal static void Info(string message)
        {
            Melnotro.Controls.Wpf.MessageBox.Show(message, "Ansys EDB export",
                MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}
