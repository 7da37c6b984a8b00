// Stand-in for the host's Melnotro.Controls.Wpf.DragDropSupport.IDropInfo: where a drag is dropped.
using System.Collections;

namespace Melnotro.Controls.Wpf.DragDropSupport
{
    public interface IDropInfo
    {
        IDragInfo DragInfo { get; }
        object Data { get; }
        IEnumerable TargetCollection { get; }
        int InsertIndex { get; }

        object TargetItem { get; }

        System.Windows.Data.CollectionViewGroup TargetGroup { get; }

        RelativeInsertPosition InsertPosition { get; }
    }
}
