// Stand-in for DevExpress.Xpf.Grid.ShowingEditorEventArgs: a cell editor is about to open; Cancel keeps it closed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class ShowingEditorEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }

        public int RowHandle { get; set; }

        public object Row { get; set; }

        public GridColumn Column { get; set; }
    }
}
