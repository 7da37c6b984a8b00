/*
 * Modal window that displays a mechanical layer selector view model, with Apply and Cancel setting
 * DialogResult. The view-model constructor chains to the parameterless one, so the XAML is loaded
 * before the DataContext is assigned.
 */
using Melnotro.PCB.Dialogs.FabricationDialog.ViewModels;
using System.Windows;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Views
{
    /// <summary>
    /// Interaction logic for GerberMachanicalLayerSelectorView.xaml
    /// </summary>
    public partial class GerberMachanicalLayerSelectorView : Controls.Wpf.Window
    {
        public GerberMachanicalLayerSelectorView()
        {
            InitializeComponent();
        }

        public GerberMachanicalLayerSelectorView(GerberMachanicalLayerSelectorViewModel viewModel) : this()
        {
            this.DataContext = viewModel;
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes a dialog shown with ShowDialog and makes that call return true; Cancel does
            // the same with false.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
