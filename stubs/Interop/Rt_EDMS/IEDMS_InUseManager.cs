// Stand-in for the host's interop interface Rt_EDMS.IEDMS_InUseManager.
namespace Rt_EDMS
{
    public interface IEDMS_InUseManager
    {
        void Stop();
        IEDMS_InUseDocumentState GetDocumentState(string argDocumentFullPath);
        TEDMS_InUseDocumentStateChangedHandlerMethod GetDocumentUsersChangedEventHandler();
        void SetDocumentUsersChangedEventHandler(TEDMS_InUseDocumentStateChangedHandlerMethod argValue);
    }
}
