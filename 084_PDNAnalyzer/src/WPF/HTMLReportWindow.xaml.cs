/*
 * Code-behind for a window that opens centered and, once InitializeComponent has created the view
 * model, gives it a callback that closes the window, so both the view model and the button end in
 * Close.
 */
using Melnotro.Controls.Wpf;
using System.Windows;
using Window = Melnotro.Controls.Wpf.Window;

namespace PDNAnalyzer.WPF
{
    /// <summary>
    /// Interaction logic for HTMLReportWindow.xaml
    /// </summary>
    public partial class HTMLReportWindow : Window
    {
        public HTMLReportWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.InitializeComponent();
            htmlReportWindowViewModel.CloseAction = () =>
            {
                this.Close();
            };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
