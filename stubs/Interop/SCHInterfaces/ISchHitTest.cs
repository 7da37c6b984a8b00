// Stand-in for the host's interop interface SCHInterfaces.ISchHitTest: the objects found at a location.
namespace SCHInterfaces
{
    public interface ISchHitTest
    {
        IGraphicalObject GetHighestPriorityObject();
        IGraphicalObject GetObjectBelowBottomMostSelected();
        IGraphicalObject GetObject_AskUserIfAmbiguous();
        IGraphicalObject GetTopObject();
        IGraphicalObject GetTopSelectedObject();
        IGraphicalObject GetTopSelectedObjectHitOnHandle(ISCH_GraphicalViewInterface view);
        int HitObjectsCount();
        int SelectedObjectsCount();
        void RemoveLockedObjects();
        void RemoveNonSelectableObjects();
        INote TopNoteHitOnCollapseButton();
        ICollapsiblePolygon TopPolygonHitOnCollapseButton();
        IRTFLink TopRTFLinkHitOnCollapseButton();
        ICollapsibleRectangle TopRectangleHitOnCollapseButton();
    }
}
