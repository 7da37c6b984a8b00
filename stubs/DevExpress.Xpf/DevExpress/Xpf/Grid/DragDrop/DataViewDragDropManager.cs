// Stand-in for DevExpress.Xpf.Grid.DragDrop.DataViewDragDropManager: drag and drop of a view's rows.
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class DataViewDragDropManager : DragDropManagerBase
    {
        public DataViewBase View { get; set; }

        public IList DraggingRows { get; set; } = new List<object>();
    }
}
