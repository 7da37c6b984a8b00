// Stand-in for the host's interop interface SCHInterfaces.IObjectSelector: the interactive selection of objects in a view.
namespace SCHInterfaces
{
    public interface IObjectSelector
    {
        void DeSelectAll(bool redraw);
        void DeSelectAllDocuments();
        void DeSelectAllInUnion(bool contextSensitive);
        void DeSelectInside();
        void DeSelectLasso();
        void DeSelectOutside();
        void DeSelectTouching();
        void DeSelectTouchingLine();
        void SelectAll();
        void SelectAllInUnion(bool contextSensitive);
        void SelectConnection();
        void SelectInside();
        void SelectLasso();
        void SelectOutside();
        void SelectTouching();
        void SelectTouchingLine();
        void ToggleItems();
        void ToggleSingleItem();
    }
}
