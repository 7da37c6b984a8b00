// Stand-in for the host's interop interface DXP.IDXPProject.
namespace DXP
{
    public interface IDXPProject
    {
        bool DM_IsSharedWithMe();
        string DM_VaultGUID();
        string DM_ManagedProjectGUID();
        string DM_ProjectFullPath();
        int DM_LogicalDocumentCount();
        IDXPDocument DM_LogicalDocuments(int index);
    }
}
