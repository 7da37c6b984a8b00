/*
 * Dialog window driven by a SchedulerViewModel in its DataContext. When the model raises
 * RequestClose, the window closes with a true dialog result, and loading the window initializes
 * the model. An editor's popup is kept from opening by cancelling its opening event.
 */
using System;
using System.Windows;
using ComponentSync.Server.ViewModels;

namespace ComponentSync.Server.Views
{
    public partial class SchedulerWindow
    {
        public SchedulerWindow()
        {
            InitializeComponent();
            // Each DataContext that is a SchedulerViewModel gets a RequestClose subscription; a
            // previous model is not unsubscribed.
            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is SchedulerViewModel viewModel)
                {
                    viewModel.RequestClose += OnClosingRequested;
                }
            };
        }

        private void OnClosingRequested(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as SchedulerViewModel)?.Initialize();
        }

        private void OnPopupOpening(object sender, DevExpress.Xpf.Editors.OpenPopupEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
