// Stand-in for DevExpress.Xpf.Core.IDropTarget: where dragged items can be dropped.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public interface IDropTarget
    {
        void Drop(UIElement source, Point pt);

        void OnDragLeave();

        void OnDragOver(UIElement source, Point pt);
    }
}
