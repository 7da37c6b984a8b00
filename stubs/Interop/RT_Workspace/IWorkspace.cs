// Stand-in for the host's interop interface RT_Workspace.IWorkspace.
namespace RT_Workspace
{
    public interface IWorkspace : RT_ClientServerInterface.IDXPWorkSpace
    {
        new IMessagesManager DM_MessagesManager();
        IHarnessCoreAccess DM_GetHarnessCoreAccess();
        IProject DM_OpenProject(string projectPath, bool show);
        void DM_CloseProject(string projectPath);
        IDocument DM_GetDocumentFromPath(string documentPath);
        IProject DM_FreeDocumentsProject();
        string DM_CreateNewDocument(string documentKind);
        IWorkspacePreferences DM_Preferences();
        IProject DM_FocusedProject();
        new IProject DM_Projects(int index);
            new IDocument DM_FocusedDocument();
        RT_ProjectDialogs.IProjectDialogsFactory DM_GetProjectDialogsFactory();
        RT_ClientServerInterface.IDXPProject Internal_DM_FocusedProject();
        RT_ClientServerInterface.IDXPProject Internal_DM_OpenProject(string projectPath, bool show);
        bool DM_IsReferencedAsDeviceSheet(string documentPath);
        IProject DM_GetCurrentProject();
        int DM_NavigationZoomPrecision();
        ITemplateManager DM_GetTemplateManager();
    }
}
