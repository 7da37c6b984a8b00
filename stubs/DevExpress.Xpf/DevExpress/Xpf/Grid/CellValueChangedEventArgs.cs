// Stand-in for DevExpress.Xpf.Grid.CellValueChangedEventArgs: the edited cell's new value.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public object Value { get; set; }

        public object OldValue { get; set; }

        public GridColumn Column { get; set; }

        public int RowHandle { get; set; }
    }
}
