/*
 * Code-behind that keeps keyboard focus on the right output expression text box in the analysis
 * view. The view model is read from DataContext on each access. On load the view subscribes to the
 * view model's dialog-closed event. It focuses a newly added expression's box when that box loads,
 * records which expression had focus before an add action, and passes plot drop-down changes back
 * to the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;

namespace BrivoMex.Common.DocumentViews.Views.Analysis
{
    public partial class AnalysisView
    {
        public AnalysisView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Evaluated on every access, so a changed DataContext is seen at once; null when the
        /// context is not an AnalysisViewModel.
        /// </summary>
        private AnalysisViewModel AnalysisViewModel => DataContext as AnalysisViewModel;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the view is re-added to the visual
            // tree, so the handler is removed before being added to keep a single subscription.
            if (AnalysisViewModel != null)
            {
                //OutputExpressions listners
                AnalysisViewModel.OutputExpressionDialogClosed -= OnOutputExpressionDialogClosed;
                AnalysisViewModel.OutputExpressionDialogClosed += OnOutputExpressionDialogClosed;
            }
        }

        private void OnOutputExpressionTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            // LastAddedOutputExpression marks the expression whose box should take focus; it is
            // cleared after focusing, so only the first matching box to load gets focus.
            if (AnalysisViewModel?.LastAddedOutputExpression == null) return;
            if (sender is TextBox textBox && (textBox.DataContext == AnalysisViewModel.LastAddedOutputExpression))
            {
                FocusTextBox(textBox);
                AnalysisViewModel.LastAddedOutputExpression = null;
            }
        }

        private void OnAddOutputExpressionPreviewAction(object sender, EventArgs e)
        {
            // Reads the focused element before the add action runs, so the view model learns which
            // expression was active; null when focus is outside an expression row.
            OutputExpressionViewModel activeOutputExpression = (FocusManager.GetFocusedElement(FocusManager.GetFocusScope(this)) as FrameworkElement)?.DataContext as OutputExpressionViewModel;
            AnalysisViewModel?.SetActiveOutputExpression(activeOutputExpression);
        }

        private void OnOutputExpressionDialogClosed(object sender, EventArgs e)
        {
            if (sender is OutputExpressionViewModel viewModel)
            {
                // Searches the visual tree for a text box bound to the same view model instance;
                // nothing happens if no such box exists.
                TextBox textBox = DependencyObjectHelper.FindVisualChildren<TextBox>(this, x => x.DataContext == viewModel, x => true)?.FirstOrDefault();
                if (textBox != null)
                {
                    FocusTextBox(textBox);
                }
            }
        }

        private void FocusTextBox(TextBox textBox)
        {
            // Sets logical focus within the focus scope as well as keyboard focus, so both agree
            // on the box.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), textBox);
            Keyboard.Focus(textBox);
        }

        private void OnOutputExpressionComboBoxDropDownClosed(object sender, EventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                if (comboBox.DataContext is OutputExpressionViewModel viewModel)
                {
                    // Only a changed selection triggers the recount of total plots, so closing the
                    // drop-down without picking skips the update.
                    viewModel.OnPlotDropDownClosed(out bool selectionChanged);
                    if (selectionChanged)
                    {
                        AnalysisViewModel?.UpdateOutputExpressionsTotalPlots(viewModel);
                    }
                }
            }
        }
    }
}
