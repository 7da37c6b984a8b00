// Stand-in for the host's interop interface PCB.ILogReportOption: which messages an importer's log keeps.
namespace PCB
{
    public interface ILogReportOption
    {
        bool Get_LogAllErrors();
        void Set_LogAllErrors(bool value);
        bool Get_LogAllWarnings();
        void Set_LogAllWarnings(bool value);
        bool Get_LogAllEvents();
        void Set_LogAllEvents(bool value);
    }
}
