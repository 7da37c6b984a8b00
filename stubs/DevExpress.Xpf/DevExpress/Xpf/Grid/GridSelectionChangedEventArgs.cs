// Stand-in for DevExpress.Xpf.Grid.GridSelectionChangedEventArgs: a grid's selection changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }
}
