// Stand-in for the host's interop interface SCHInterfaces.IObjectDragger: the interactive dragging of objects in a view.
namespace SCHInterfaces
{
    public interface IObjectDragger
    {
        void DragItems();
        void DragSingleItem();
        void SelectionDrag(bool dragSelection);
    }
}
