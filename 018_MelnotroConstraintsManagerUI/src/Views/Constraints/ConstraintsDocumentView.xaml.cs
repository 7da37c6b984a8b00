/*
 * Makes Shift plus the mouse wheel scroll the constraints grid horizontally instead of vertically.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.ConstraintsManager.UI.Views.Controls.Grids;

namespace Melnotro.ConstraintsManager.UI.Views.Constraints
{
    public partial class ConstraintsDocumentView
    {
        public ConstraintsDocumentView()
        {
            InitializeComponent();
        }
        
        private void OnGridPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                var scrollViewer = (sender as GridControlEx)?.View?.ScrollContentPresenter?.TemplatedParent as ScrollViewer;
                if (scrollViewer != null)
                {
                    // A positive Delta (wheel turned away from the user) scrolls left. One line
                    // step runs per unit of Delta, so a Delta of 120 calls LineLeft 120 times.
                    var action = e.Delta > 0 ? new Action(scrollViewer.LineLeft) : scrollViewer.LineRight;
                    for (int i = 0; i < Math.Abs(e.Delta); i++)
                    {
                        action();
                    }
                }
                // Marked handled even when no scroll viewer was found, so Shift plus the wheel
                // never scrolls the grid vertically.
                e.Handled = true;
            }
        }
    }
}
