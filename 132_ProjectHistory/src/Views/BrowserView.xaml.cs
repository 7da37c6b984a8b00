using System.Windows;
using System.Windows.Forms.Integration;

namespace ProjectHistory.Views
{
    /// <summary>
    /// The history page: the host's browser form, or, while the project's server is not connected, the server to
    /// connect to. The page is opened once the view is shown.
    /// </summary>
    public partial class BrowserView
    {
        public BrowserView(BrowserViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            if (viewModel.Browser is System.Windows.Forms.Control browserControl)
            {
                BrowserHost.Content = new WindowsFormsHost { Child = browserControl };
            }

            Loaded += (sender, args) =>
            {
                NotConnectedPanel.Visibility = viewModel.IsConnected ? Visibility.Collapsed : Visibility.Visible;
                viewModel.NavigateToProjectHistoryCommand.Execute(null);
            };
        }
    }
}
