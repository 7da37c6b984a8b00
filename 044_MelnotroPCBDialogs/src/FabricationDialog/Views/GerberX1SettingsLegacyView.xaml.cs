/*
 * User control for the legacy X1 settings that copies the tree's newly selected item into the view
 * model's SelectedRow.
 */
using System.Windows;
using System.Windows.Controls;

using Melnotro.PCB.Dialogs.FabricationDialog.ViewModels;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Views
{
    /// <summary>
    /// Interaction logic for GerberX1SettingsLegacyView.xaml
    /// </summary>
    public partial class GerberX1SettingsLegacyView : UserControl
    {
        public GerberX1SettingsLegacyView()
        {
            InitializeComponent();   
        }

        /// <summary>
        /// The cast expects the DataContext to be a GerberX1SettingsLegacyViewModel; any other
        /// DataContext makes it throw.
        /// </summary>
        private void TreeViewControl_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((GerberX1SettingsLegacyViewModel) this.DataContext).SelectedRow = e.NewValue;
        }
    }
}
