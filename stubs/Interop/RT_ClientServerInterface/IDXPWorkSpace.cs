// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPWorkSpace.
namespace RT_ClientServerInterface
{
    public interface IDXPWorkSpace
    {
        DXP.IDXPDocument DM_FocusedDocument();
        void DM_UseItemRevision(string vaultGuid, string itemGuid, string itemRevisionGuid, string options);
        RT_Workspace.IDocument DM_GetDocumentFromPath(string documentPath);
        RT_Workspace.IProject DM_GetProjectFromPath(string projectPath);
        IDXPProject DM_FocusedProject();
        RT_Workspace.IWorkspacePreferences DM_Preferences();
        IDXPProject DM_FreeDocumentsProject();
        int DM_ProjectCount();
        IDXPProject DM_Projects(int index);
        IDXPMessagesManager DM_MessagesManager();
    }
}
