/*
 * Embeds the project details view model's browser control in the view's hosting panel, first
 * creating a default view model when none is given.
 */
using System.Windows.Controls;
using DXP;
using VaultExplorer.Wpf.ViewModels;

namespace VaultExplorer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for  ProjectDetailsView.xaml
    /// </summary>
    public partial class ProjectDetailsView : UserControl
    {
        #region Variables

        private readonly ExternalFormComponent externalComponent;
        public ProjectDetailsViewModel ViewModel { get; }

        #endregion Variables

        #region Methods

        #region Constructor

        public ProjectDetailsView(ProjectDetailsViewModel viewModel = null)
        {
            ViewModel = viewModel ?? new ProjectDetailsViewModel();
            DataContext = ViewModel;
            InitializeComponent();
            ViewModel.ViewContent = this;
            // Created after InitializeComponent, which assigns WebAppHostPanel; the browser is
            // attached only here, with no later reattachment.
            externalComponent = new ExternalFormComponent(WebAppHostPanel.Child);
            externalComponent.SetExternalForm(ViewModel.BrowserControl);
        }

        #endregion Constructor

        #endregion Methods
    }
}
