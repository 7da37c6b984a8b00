// Stand-in for the host's interop interface DXP.IVcsManager: the host's version control server.
namespace DXP
{
    public interface IVcsManager
    {
        TVCSStatusSet GetDocumentStatus(string fileName);
        string GetLocationInRepository(IVcsProject project, string fullPath);
        void Refresh(IVcsFileNames fileNames);
    }
}
