using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;

namespace SchLibGenerationTool.WpfView
{
    /// <summary>
    /// Interaction logic for PreviewView.xaml
    /// </summary>
    public partial class PreviewView : UserControl
    {
        public PreviewView()
        {
            InitializeComponent();
        }

        private void WinFormsHost_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching the child before disposing keeps the hosted Windows Forms control from
            // being disposed along with the host.
            var host = (WinFormsHost)sender;

            // clear the child window
            host.Child = null;

            // dispose the host
            host.Dispose();
        }
    }
}
