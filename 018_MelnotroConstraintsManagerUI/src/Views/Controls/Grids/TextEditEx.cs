using DevExpress.Xpf.Editors;
using System.Windows.Input;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    /// <summary>
    /// Extended TextEdit with options and overriden methods.
    /// </summary>
    public class TextEditEx : TextEdit
    {
        /// <summary>
        /// Undo is never handled by the editor itself. ContinueRouting passes the command on so an
        /// ancestor's Undo binding can take it.
        /// </summary>
        protected override void CanUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.ContinueRouting = true;
            e.Handled = false;
        }
    }
}
