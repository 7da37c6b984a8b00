/*
 * Wraps a WPF message box library in two confirmation helpers: ConfirmNoYes passes no owner
 * window, and ConfirmOKCancel returns true only when OK is chosen.
 */
using System;
using System.Windows;

namespace PDNAnalyzer.Common
{
    /// <summary>
    /// Provides helper message boxes.
    /// </summary>
    public static class MessageBoxUtils
    {
        #region Confirm

        public static bool ConfirmNoYes(string messageBoxText, string caption = "Confirm")
        {
            return Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(messageBoxText, caption, (Melnotro.Controls.Wpf.Window)null);
        }

        public static bool ConfirmOKCancel(String argText, String argCaption)
        {
            return Melnotro.Controls.Wpf.MessageBox.Show(argText, argCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
        }
        #endregion Confirm
    }
}
