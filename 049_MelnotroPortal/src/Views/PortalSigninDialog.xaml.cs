using System.Windows;
using Melnotro.Portal.ViewModel;

namespace Melnotro.Portal.Views
{
    /// <summary>
    /// The sign-in dialog: one sign-in option at a time, with sign-in and sign-up.
    /// </summary>
    public partial class PortalSigninDialog : Window
    {
        private readonly PortalSigninViewModel viewModel;

        public PortalSigninDialog(PortalSigninViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
        }

        private void OnWeChatOption(object sender, RoutedEventArgs e)
        {
            viewModel.ActiveSigninOption = "WeChat";
        }

        private void OnRegularOption(object sender, RoutedEventArgs e)
        {
            viewModel.ActiveSigninOption = "Regular";
        }
    }
}
