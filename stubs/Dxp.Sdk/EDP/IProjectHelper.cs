// Stand-in for the host SDK's EDP.IProjectHelper: project calls as static helpers.
namespace EDP
{
    public static class IProjectHelper
    {
        public static RT_Workspace.IProjectVariant DM_CurrentProjectVariant(RT_Workspace.IProject project) => project?.DM_CurrentProjectVariant();
        public static RT_Workspace.IDocument DM_GetDocumentFromPath(RT_Workspace.IProject project, string path) => project?.DM_GetDocumentFromPath(path);
        public static RT_Workspace.IDocument DM_LogicalDocuments(RT_Workspace.IProject project, int index) => project?.DM_LogicalDocuments(index);
    }
}
