// Stand-in for the host SDK's DXP.IVcsProjectHelper: calls on a version-controlled project.
namespace DXP
{
    public static class IVcsProjectHelper
    {
        public static IVcsDesignVault DesignVault(IVcsProject project) => project?.DesignVault();

        public static TVCSStatusSet GetStatusWithPrefetch(IVcsProject project, string fileName, IVcsBackgroundThread thread) =>
            project?.GetStatusWithPrefetch(fileName, thread) ?? default;
    }
}
