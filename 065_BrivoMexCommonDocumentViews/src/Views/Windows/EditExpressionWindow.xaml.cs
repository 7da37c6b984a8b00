/*
 * Runs a dialog for editing an X and a Y expression bound to the view model. Clicking a wave or
 * function list item passes the item text and the caret position of the active edit box to the
 * view model, which inserts the text. The window then refocuses that box and places the caret
 * where the view model reports. The view model's IsExpressionXActive decides which box is active.
 * The create button closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;

namespace BrivoMex.Common.DocumentViews.Views.Windows
{
    public partial class EditExpressionWindow : Melnotro.Controls.Wpf.Window
    {
        private readonly AddExpressionWindowViewModel viewModel;

        /// <summary>
        /// Evaluated on every access, so it follows the view model's current choice of expression.
        /// </summary>
        private Melnotro.Controls.Wpf.TextBox ActiveExpressionEdit
        {
            get
            {
                return viewModel.IsExpressionXActive ? ExpressionXEdit : ExpressionYEdit;
            }
        }

        public EditExpressionWindow(AddExpressionWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            this.viewModel = viewModel;
        }
        
        private void OnWaveClicked(object sender, MouseButtonEventArgs e)
        {
            var item = sender as ListViewItem;
            // This is null when the sender is not a list item or its content is not a string, and
            // the null is passed on unchanged.
            string laodScriptString = item?.Content as string;
            // SelectionStart is the caret index, or the start of the selection when text is
            // selected.
            int at = ActiveExpressionEdit.SelectionStart;
            viewModel.OnWaveClicked(laodScriptString, at);
            SelectExpression();
        }

        private void OnFunctionClicked(object sender, MouseButtonEventArgs e)
        {
            var item = sender as ListViewItem;
            string laodScriptString = item?.Content as string;
            int at = ActiveExpressionEdit.SelectionStart;
            viewModel.OnFunctionClicked(laodScriptString, at);
            SelectExpression();
        }

        /// <summary>
        /// Restores focus and caret placement whenever the editor becomes visible, but not when it
        /// hides.
        /// </summary>
        private void OnExpressionIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                SelectExpression();
            }
        }

        private void OnCreateButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void SelectExpression()
        {
            ActiveExpressionEdit.Focus();
            // A zero length puts the caret at the view model's position without selecting any
            // text.
            ActiveExpressionEdit.Select(viewModel.GetCursorPos(), 0);
        }
    }
}
