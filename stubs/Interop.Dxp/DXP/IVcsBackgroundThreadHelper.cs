// Stand-in for the host SDK's DXP.IVcsBackgroundThreadHelper: calls on the host's status thread.
namespace DXP
{
    public static class IVcsBackgroundThreadHelper
    {
        public static void ReportStatus(IVcsBackgroundThread thread, IVcsProject project, string fileName, TVCSStatusSet status) =>
            thread?.ReportStatus(project, fileName, status);
    }
}
