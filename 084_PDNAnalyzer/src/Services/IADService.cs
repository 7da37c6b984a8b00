using RT_ClientServerInterface;
using RT_PCB;
using RT_Workspace;

namespace PDNA.Services
{
    /// <summary>
    /// What the analyzer asks of the design environment: the open project, board and documents.
    /// </summary>
    public interface IADService
    {
        IProject GetCurrentProject();

        bool IsFreeDocumentProject(IProject project);

        IServerDocument GetDocumentByPath(string path);

        IProject GetProjectByDocumentName(string documentName);

        IPCB_Board GetCurrentBoard();

        void HighlightPrimitive(IPCB_Primitive primitive);
    }
}
