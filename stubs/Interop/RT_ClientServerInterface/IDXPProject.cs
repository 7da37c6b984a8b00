// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPProject.
namespace RT_ClientServerInterface
{
    public interface IDXPProject
    {
        string DM_ProjectFullPath();
        string DM_ProjectFileName();
        string DM_VaultGUID();
        int DM_LogicalDocumentCount();
        DXP.IDXPDocument DM_LogicalDocuments(int index);
        string DM_ManagedProjectGUID();
        /// <summary>The project's version-control project (an RT_VcsInterfaces.IVcsProject), or null when it is not under version control.</summary>
        object DM_GetVCSProject();
        void DM_AddSourceDocument(string documentPath);
        void DM_RemoveSourceDocument(string documentPath);
        void DM_RefreshInWorkspaceForm();
        DXP.IDXPDocument DM_GetDocumentFromPath(string documentPath);
        RT_Edms_Data_Source.TWriteAccessState DM_WriteAccessState();
        bool DM_IsLinkedToVault();
        bool DM_IsHidden();
    }
}
