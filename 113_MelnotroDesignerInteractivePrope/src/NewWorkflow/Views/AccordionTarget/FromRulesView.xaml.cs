/*
 * Handles two grid events for a rules view: it refuses every request passed to the collapse
 * handler, and cancels focus moves onto group rows or rows whose data is not a
 * MatchedLengthsRuleTargetViewModel.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;
using DevExpress.Xpf.Grid;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionTarget
{
    /// <summary>
    /// Interaction logic for FromRulesView.xaml
    /// </summary>
    public partial class FromRulesView
    {
        public FromRulesView()
        {
            InitializeComponent();
        }

        void PreventRuleGroupCollapsing(object sender, RowAllowEventArgs e)
        {
            e.Allow = false;
        }

        /// <summary>
        /// Cancelling keeps focus on the current row, so only leaf rows holding matched-length rule
        /// targets can become focused, even if other leaf data types appear.
        /// </summary>
        private void GridTableView_OnFocusedRowChanging(object sender, Melnotro.Controls.Wpf.GridFocusedRowChangingArgs args)
        {
            // Only leaf rows are focusable
            if (((GridTableViewEx) sender).Grid.IsGroupRowHandle(args.NewRowHandle) || !(args.NewRowData is MatchedLengthsRuleTargetViewModel))
                args.Cancel = true;
        }
    }
}
