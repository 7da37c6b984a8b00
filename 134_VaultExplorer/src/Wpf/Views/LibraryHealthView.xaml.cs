/*
 * Embeds the library health view model's browser control in a hosting panel and keeps it embedded
 * when the view model replaces the browser, by reattaching it on each BrowserReInitialized event.
 */
using System;
using System.Windows.Controls;
using DXP;
using VaultExplorer.Wpf.ViewModels;

namespace VaultExplorer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for  LibraryHealthView.xaml
    /// </summary>
    public partial class LibraryHealthView : UserControl
    {
        #region Variables

        private readonly ExternalFormComponent externalComponent;
        public LibraryHealthViewModel ViewModel { get; }

        #endregion Variables

        #region Methods

        #region Constructor

        public LibraryHealthView(LibraryHealthViewModel viewModel = null)
        {
            // A missing view model is replaced by a new one; DataContext is assigned before
            // InitializeComponent, so the XAML bindings resolve against it.
            ViewModel = viewModel ?? new LibraryHealthViewModel();
            DataContext = ViewModel;
            InitializeComponent();
            ViewModel.ViewContent = this;
            // Must follow InitializeComponent, which assigns the named WebAppHostPanel element.
            externalComponent = new ExternalFormComponent(WebAppHostPanel.Child);
            externalComponent.SetExternalForm(ViewModel.BrowserControl);
            ViewModel.BrowserReInitialized += ViewModelBrowserReInitialized;
            
        }
        #endregion Constructor
        #region Delegates

        private void ViewModelBrowserReInitialized(object sender, EventArgs e)
        {
            externalComponent.SetExternalForm(ViewModel.BrowserControl);
        }

        #endregion
        #endregion Methods
    }
}
