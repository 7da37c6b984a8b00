/*
 * Code-behind for the connector selection window; it sets the result when OK is clicked.
 */
using System.Windows;

namespace Melnotro.Sch.SchematicDialogs.UI.Views.SelectHarnessConnectors
{
    /// <summary>
    /// Interaction logic for SelectHarnessConnectorsDialog.xaml
    /// </summary>
    public partial class SelectHarnessConnectorsDialog : Melnotro.Controls.Wpf.Window
    {
        public SelectHarnessConnectorsDialog()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }
    }
}
