/*
 * Code-behind for a variant parameter grid that enters edit mode when a cell itself receives
 * focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.VM.Views.Controls {
    /// <summary>
    /// Interaction logic for VariantParametersList.xaml
    /// </summary>
    public partial class VariantParametersList : UserControl {
        public VariantParametersList() {
            InitializeComponent();
        }

        private void OnDataGridCellGotFocus(object sender, RoutedEventArgs e)
        {
            var dataGrid = (DataGrid)sender;
            // The exact type match skips focus events from child controls within a cell.
            if (e.OriginalSource?.GetType() == typeof(DataGridCell))
            {
                dataGrid.BeginEdit(e);
            }
        }
    }
}
