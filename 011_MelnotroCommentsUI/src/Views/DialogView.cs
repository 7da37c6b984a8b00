using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Comments.UI.ViewModels;
using Rect = Melnotro.Controls.Wpf.WindowPlacement.Rect;

namespace Melnotro.Comments.UI.Views
{
    /// <summary>
    /// Base window of the comment popups. IsClosing turns true as soon as closing starts, before
    /// the Closed handlers run.
    /// </summary>
    public class DialogView : Window
    {
        public DialogViewModelBase ViewModel { get; protected set; }

        public bool IsClosing { get; private set; }

        /// <summary>
        /// The content grid is bound to the view model.
        /// </summary>
        protected void Initialize(Grid contentGrid)
        {
            contentGrid.DataContext = ViewModel;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            IsClosing = !e.Cancel;
        }

        /// <summary>
        /// Places the dialog inside the given window, margin units from its left or right and top
        /// or bottom edge.
        /// </summary>
        public void RestorePositionWithinWindow(IntPtr handle, int margin, bool stickToRight, bool stickToBottom)
        {
            if(handle == IntPtr.Zero || !GetWindowRect(handle, out var rect))
            {
                return;
            }

            rect = rect.AdjustByScreenScaleFactorFromVisual(this);
            Left = stickToRight ? rect.Right - ActualWidth - margin : rect.Left + margin;
            Top = stickToBottom ? rect.Bottom - ActualHeight - margin : rect.Top + margin;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out Rect rect);
    }
}
