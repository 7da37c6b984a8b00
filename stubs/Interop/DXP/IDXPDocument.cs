// Stand-in for the host's interop interface DXP.IDXPDocument.
namespace DXP
{
    public interface IDXPDocument
    {
        string DM_FullPath();
        string DM_DocumentKind();
        RT_ClientServerInterface.IDXPProject DM_Project();
        bool DM_DocumentIsLoaded();
    }
}
