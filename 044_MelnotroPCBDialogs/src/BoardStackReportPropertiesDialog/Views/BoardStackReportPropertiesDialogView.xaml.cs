/*
 * Binds the view model and closes the window with true when the view model reports Saved, or with
 * false on cancel.
 */
using System;
using System.Windows;
using Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.ViewModels;

namespace Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.Views
{
    public partial class BoardStackReportPropertiesDialogView
    {
        public BoardStackReportPropertiesDialogView(BoardStackReportPropertiesDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Saved += OnSaved;
        }

        private void OnSaved(object sender, EventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog.
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
