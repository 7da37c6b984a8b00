// Stand-in for DevExpress.Xpf.Grid.Native.RemoveBandDropTarget: drops a band off the header to remove it.
using System.Windows;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid.Native
{
    public class RemoveBandDropTarget : IDropTarget
    {
        public void Drop(UIElement source, Point pt)
        {
        }

        public void OnDragLeave()
        {
        }

        public void OnDragOver(UIElement source, Point pt)
        {
        }
    }
}
