using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.PinsPanel.ViewModels;

namespace Melnotro.PinsPanel.Views
{
    /// <summary>
    /// The pins panel's view: a row per pin and the visible columns of the table in their order, a
    /// pads column read and written through the row's indexer.
    /// </summary>
    public partial class PinsTableView : UserControl
    {
        private readonly PinsTableViewModel viewModel;

        public PinsTableView(PinsTableViewModel viewModel)
        {
            InitializeComponent();
            DataContext = this.viewModel = viewModel;
            viewModel.Columns.CollectionChanged += (sender, e) => ShowColumns();
            ShowColumns();
        }

        private void ShowColumns()
        {
            Grid.Columns.Clear();
            foreach (var column in viewModel.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                var padsColumn = column as PadsColumn;
                Grid.Columns.Add(new DataGridTextColumn { Header = column.Header, Binding = new Binding(padsColumn?.ValueDataSource ?? column.FieldName), IsReadOnly = padsColumn == null });
            }
        }
    }
}
