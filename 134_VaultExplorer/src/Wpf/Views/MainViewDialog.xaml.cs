/*
 * Hosts the vault explorer in a window that is hidden instead of closed, so the same instance can
 * be shown again. The constructor builds a MainViewModel, hands it to the vault presenter, binds
 * the window and its MainView to it, and wires window events to the dialog's own events. OK and
 * Cancel record ModalResult before closing, and HandleCreated refreshes the presenter's vault
 * list.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Wpf;
using VaultExplorer.Common.Wpf.EventArguments;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Wpf.ViewModels;

namespace VaultExplorer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for MainViewDialog.xaml
    /// </summary>
    public partial class MainViewDialog : IMainVaultExplorerServerDialog
    {
        private readonly ISingleVaultPresenter vaultPresenter;
        private readonly MainViewModel viewModel;

        public bool IsCompactMode => viewModel.IsCompactMode;

        public IMainViewModel GetMainViewModel()
        {
            return viewModel;
        }
        public event EventHandler<KeyDownEventArgs> CustomKeyDown;
        public event EventHandler VisibleChanged;
        public bool ModalResult { get; set; }

        /// <summary>
        /// Forwards key presses to CustomKeyDown subscribers, wrapped in KeyDownEventArgs.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs args)
        {
            CustomKeyDown?.Invoke(sender, new KeyDownEventArgs(args));
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // ModalResult is set before Close, whose Closing handler only hides the window, so
            // callers can read it afterwards.
            ModalResult = true;
            Close();
        }

        private void CancelButtonOnClick(object sender, RoutedEventArgs e)
        {
            ModalResult = false;
            Close();
        }

        private void OnMainUserControlLoaded(object sender, EventArgs e)
        {
            vaultPresenter.RefreshVaultList();
        }

        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            VisibleChanged?.Invoke(sender, EventArgs.Empty);
        }

        public MainViewDialog(ISingleVaultPresenter presenter)
        {
            viewModel = new MainViewModel(true);
            vaultPresenter = presenter;
            vaultPresenter.MainViewModel = viewModel;
            vaultPresenter.MainViewModel.Name = Name;
            InitializeComponent();
            DataContext = viewModel;
            MainView.DataContext = viewModel;           
            viewModel.ViewContent = MainView;
            KeyDown += OnKeyDown;
            Closing += MainViewDialogClosing;
            IsVisibleChanged += OnVisibleChanged;
            // Attached before OnHandleCreated is called, so if that call raises HandleCreated, the
            // vault list is refreshed during construction.
            viewModel.HandleCreated += OnMainUserControlLoaded;
            viewModel.OnHandleCreated();
        }

        private void MainViewDialogClosing(object sender, CancelEventArgs e)
        {
            // Cancelling the close and hiding the window keeps it and its view model alive for
            // reuse.
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }

        bool IMainVaultExplorerServerDialog.Visible
        {
            // Collapsed counts as not visible, and false maps to Hidden rather than Collapsed.
            get => Visibility == Visibility.Visible;
            set => Visibility = value ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
