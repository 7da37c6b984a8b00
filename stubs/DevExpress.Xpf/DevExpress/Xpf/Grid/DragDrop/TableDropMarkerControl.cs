// Stand-in for DevExpress.Xpf.Grid.DragDrop.TableDropMarkerControl: the marker where rows will drop.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class TableDropMarkerControl : Control
    {
        public TableDragIndicatorPosition DragIndicatorPosition { get; set; }
    }
}
