// Stand-in for the host's interop interface DXP.IVcsBackgroundThread.
namespace DXP
{
    public interface IVcsBackgroundThread
    {
        void ReportStatus(IVcsProject project, string fileName, TVCSStatusSet status);
    }
}
