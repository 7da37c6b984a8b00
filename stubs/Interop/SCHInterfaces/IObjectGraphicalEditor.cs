// Stand-in for the host's interop interface SCHInterfaces.IObjectGraphicalEditor: the view's interactive object editor.
namespace SCHInterfaces
{
    public interface IObjectGraphicalEditor
    {
        bool EditLocation(IGraphicalObject graphicalObject, ISCH_GraphicalViewInterface view, bool keepCursor);
        IEditor_GraphicalObject CurrentObjectEditor();
        // The event is SCHInterfaces.TInteractiveEvent, which part 032 holds beyond this assembly's reach.
        void RegisterCallback(System.Enum interactiveEvent, IInteractiveEventCallback callback);
        void EditProperty(IGraphicalObject graphicalObject, ISCH_GraphicalViewInterface view, rt_basic.TLocation location);
        bool EditTextInplace(IGraphicalObject graphicalObject, ISCH_GraphicalViewInterface view);
        bool PlaceObject(Rt_Schematic.TObjectId objectId, System.Text.StringBuilder parameters, TPlacementMode mode, ISchDocument document, ISCH_GraphicalViewInterface view, ref IGraphicalObject placedObject, object templateObject = null, int options = 0);
        bool ReplaceObject(Rt_Schematic.TObjectId objectId, System.Text.StringBuilder parameters, System.Text.StringBuilder replaceId, ISchDocument document, ISCH_GraphicalViewInterface view, ref IGraphicalObject replacedObject);
    }
}
