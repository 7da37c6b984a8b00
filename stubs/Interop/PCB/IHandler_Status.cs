// Stand-in for the host's interop interface PCB.IHandler_Status: a status line with a progress bar of an importer's dialog.
namespace PCB
{
    public interface IHandler_Status
    {
        void SetState_StatusText1(string text);
        void PercentClear();
        void PercentBegin(int total);
        void PercentInc(int count);
        void PercentEnd();
    }
}
