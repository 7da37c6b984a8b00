// Stand-in for DevExpress.Xpf.Grid.GridControl: copies its rows to the clipboard in the mode set.
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        public ClipboardCopyMode ClipboardCopyMode { get; set; }

        public GridSortInfoCollection SortInfo { get; } = new GridSortInfoCollection();

        public event System.EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public void CopyToClipboard()
        {
            if (ClipboardCopyMode == ClipboardCopyMode.None || ItemsSource == null)
                return;
            Clipboard.SetText(string.Join("\r\n", ItemsSource.Cast<object>()));
        }
    }
}
