// Stand-in for DevExpress.Xpf.Core.DragDropManagerBase: the base of drag-and-drop managers.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public abstract class DragDropManagerBase : DependencyObject
    {
    }
}
