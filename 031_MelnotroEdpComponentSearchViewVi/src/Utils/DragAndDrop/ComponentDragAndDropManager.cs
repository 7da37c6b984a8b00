using System.Windows;

namespace Melnotro.Edp.ComponentSearch.View.Utils.DragAndDrop
{
    /// <summary>
    /// Lets components be dragged from a panel control; the drop is handled by the host.
    /// </summary>
    public class ComponentDragAndDropManager
    {
        public object Control { get; private set; }

        public void Initialize(FrameworkElement control)
        {
            Control = control;
            control.AllowDrop = false;
        }
    }
}
