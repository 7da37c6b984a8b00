// Stand-in for the host SDK's EDP.IProjectHelper: project calls as static helpers.
namespace EDP
{
    public static class IProjectHelper
    {
        public static RT_Workspace.IProjectVariant DM_CurrentProjectVariant(RT_Workspace.IProject project) => project?.DM_CurrentProjectVariant();
    }
}
