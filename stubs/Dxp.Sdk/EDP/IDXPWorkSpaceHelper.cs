// Stand-in for the host SDK's EDP.IDXPWorkSpaceHelper: documents of the workspace as calls.
namespace EDP
{
    public static class IDXPWorkSpaceHelper
    {
        public static RT_Workspace.IDocument DM_GetDocumentFromPath(RT_ClientServerInterface.IDXPWorkSpace workSpace, string path) => workSpace?.DM_GetDocumentFromPath(path);

        public static DXP.IDXPDocument DM_FocusedDocument(RT_ClientServerInterface.IDXPWorkSpace workSpace) => workSpace?.DM_FocusedDocument();

        public static RT_ClientServerInterface.IDXPProject DM_FocusedProject(RT_ClientServerInterface.IDXPWorkSpace workSpace) => workSpace?.DM_FocusedProject();
    }
}
