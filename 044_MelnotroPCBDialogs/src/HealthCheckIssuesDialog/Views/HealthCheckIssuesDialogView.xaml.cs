/*
 * Uses the health-check issues view model as its data context and ends the dialog when the view
 * model reports a command. The main command sets a true dialog result, the additional and
 * open-health-check commands close the window, and Cancel sets a false result.
 */
using System;
using System.Windows;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.ViewModels;

namespace Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Views
{
    public partial class HealthCheckIssuesDialogView
    {
        private readonly HealthCheckIssuesViewModel viewModel;

        public HealthCheckIssuesDialogView(HealthCheckIssuesViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            DataContext = viewModel;
            viewModel.MainCommandExecuted += OnMainCommandExecuted;
            viewModel.AdditionalCommandExecuted += OnAdditionalCommandExecuted;
        }

        private void OnAdditionalCommandExecuted(object sender, EventArgs e)
        {
            // Each handler unsubscribes itself first, so it runs at most once per dialog.
            viewModel.AdditionalCommandExecuted -= OnAdditionalCommandExecuted;
            Close();
        }

        private void OnMainCommandExecuted(object sender, EventArgs e)
        {
            viewModel.MainCommandExecuted -= OnMainCommandExecuted;
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
