// Stand-in for DevExpress.Xpf.Grid.EditorEventArgs: a cell editor was shown or hidden.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class EditorEventArgs : RoutedEventArgs
    {
        public ColumnBase Column { get; set; }
    }
}
