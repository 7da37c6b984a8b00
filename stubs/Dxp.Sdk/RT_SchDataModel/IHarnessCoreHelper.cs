// Stand-in for the host's interop interface RT_SchDataModel.IHarnessCoreHelper: the host's services to harness documents (picking, clipboard, comments, licence level; here beside the SDK, as it hands out SDK document views).
namespace RT_SchDataModel
{
    public interface IHarnessCoreHelper
    {
        bool ChooseLocation(SCHInterfaces.ISCH_GraphicalViewInterface view, string prompt, ref rt_basic.TLocation location);
        bool Document_ChooseRectangleInteractively(ref Basic.TCoordRect rect, string firstPrompt, string secondPrompt, bool allowEmpty);
        void ClipboardDragging(rt_basic.TLocation location, object document, object view);
        object ClipboardRing_AddSchClipboard();
        bool ConfirmUserLockedPrimitive(Rt_Schematic.ISch_GraphicalObject graphicalObject);
        bool ConfirmUserMovingLockedObject(Rt_Schematic.ISch_GraphicalObject graphicalObject);
        bool ConfirmUserSelectedLockedObj(Rt_Schematic.ISch_Document document);
        object CreateObjectAligner(Rt_Schematic.ISch_Document document);
        object CreateObjectDragger(object document, object view);
        object CreateObjectSelector(object document, object view);
        object CreateUndoRedo();
        object Editor_CommentThread_DoCreateCommentThread(object view, string projectGuid, string uniqueId);
        void EventsReview_StartReviewProcess(string projectGuid, object document, string threadId, object parameters);
        void FlushUndoIfNotGroupUndo();
        int GetDpiScalingFactor();
        bool GetShowCommentThreads();
        bool IsFunctionalityLicenseLevelFull();
        void MoveCursorForPreferences(Rt_Schematic.ISch_GraphicalObject graphicalObject, object view);
        void PasteSpecial_RunPasteSpecial(object serverModule, object document, object view);
        void QuickReplicateSelectedObjects(object document, object view);
        void QuickReplicateSingleObject(object document, object view, Rt_Schematic.ISch_GraphicalObject graphicalObject);
        void SelectObjectsInside(rt_basic.TLocation location, object document, object view, bool deselect);
        string SetActiveCommentThread(object document, string threadId, bool showPopup);
        string SetActiveCommentThreadShowPopup(object document, string threadId, int posX, int posY);
        void ShowSelectionFilterForm(Rt_Schematic.ISch_Document document, int barExtra, int dropShift);
        DXP.ServerDocumentView CreateWDDocView(object document, Rt_Schematic.ISch_Document schDocument);
    }
}
