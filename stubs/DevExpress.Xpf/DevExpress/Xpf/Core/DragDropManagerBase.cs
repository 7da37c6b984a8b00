// Stand-in for DevExpress.Xpf.Core.DragDropManagerBase: the base of drag-and-drop managers, behaviours of the element they drag from.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public abstract class DragDropManagerBase : DevExpress.Mvvm.UI.Interactivity.Behavior<FrameworkElement>
    {
    }
}
