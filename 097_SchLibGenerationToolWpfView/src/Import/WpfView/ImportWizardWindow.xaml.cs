using System.Windows;

namespace SchLibGenerationTool.Import.WpfView
{
    /// <summary>
    /// The import wizard window; its view model is set as DataContext by ViewLocator.
    /// </summary>
    public partial class ImportWizardWindow : Melnotro.Controls.Wpf.Window
    {
        public ImportWizardWindow()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
