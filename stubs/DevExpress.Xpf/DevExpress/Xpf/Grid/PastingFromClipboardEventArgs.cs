// Stand-in for DevExpress.Xpf.Grid.PastingFromClipboardEventArgs: a grid's paste event, which a handler marks handled.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class PastingFromClipboardEventArgs : RoutedEventArgs
    {
    }
}
