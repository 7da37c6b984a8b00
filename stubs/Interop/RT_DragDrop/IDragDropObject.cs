// Stand-in for the host's interop interface RT_DragDrop.IDragDropObject.
namespace RT_DragDrop
{
    public interface IDragDropObject
    {
        void SetSourceWindow(object sourceWindow);
    }
}
