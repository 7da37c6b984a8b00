// Stand-in for the host's interop interface SCHInterfaces.ISchClipboard: the schematic clipboard of the server module.
namespace SCHInterfaces
{
    public interface ISchClipboard
    {
        void DoSelectionClear(object document);
        void DoSelectionCopy(object document, object view, System.Text.StringBuilder parameters, bool cut, bool withReference);
        void DoSelectionCut(object document, object view, System.Text.StringBuilder parameters, bool withReference);
        void DoRubberStamp(object document, object view, System.Text.StringBuilder parameters);
        void DoSelectionPaste(object document, object view, bool p1, bool p2, bool p3, bool p4, bool paste, bool p6, bool p7, bool resetDesignators, bool p9, bool p10, object p11, object p12, bool p13);
        bool InRubberStampMode();
        bool NothingToPaste(object document, bool p1, bool p2);
    }
}
