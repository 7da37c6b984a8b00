// Stand-in for the host's Melnotro.Controls.Wpf.DragDropSupport.RelativeInsertPosition: where a drop lands against the item under the pointer.
using System;

namespace Melnotro.Controls.Wpf.DragDropSupport
{
    [Flags]
    public enum RelativeInsertPosition
    {
        None = 0,
        BeforeTargetItem = 1,
        AfterTargetItem = 2,
        TargetItemCenter = 4
    }
}
