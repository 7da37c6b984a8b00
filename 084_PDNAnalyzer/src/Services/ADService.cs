using System;
using RT_ClientServerInterface;
using RT_PCB;
using RT_Workspace;

namespace PDNA.Services
{
    /// <summary>
    /// The design environment as the host client shows it.
    /// </summary>
    internal class ADService : IADService
    {
        private static IWorkspace Workspace => EDP.GlobalVars.EDPWorkspace;

        public IProject GetCurrentProject()
        {
            return Workspace?.DM_FocusedProject();
        }

        /// <summary>
        /// Documents opened outside any project belong to the workspace's free documents project.
        /// </summary>
        public bool IsFreeDocumentProject(IProject project)
        {
            IProject freeDocuments = Workspace?.DM_FreeDocumentsProject();
            return project != null && freeDocuments != null
                && string.Equals(project.DM_ProjectFullPath(), freeDocuments.DM_ProjectFullPath(), StringComparison.OrdinalIgnoreCase);
        }

        public IServerDocument GetDocumentByPath(string path)
        {
            return DXP.GlobalVars.Client?.GetDocumentByPath(path);
        }

        /// <summary>
        /// The first open project that holds the document, or null.
        /// </summary>
        public IProject GetProjectByDocumentName(string documentName)
        {
            IWorkspace workspace = Workspace;
            int count = workspace != null ? workspace.DM_ProjectCount() : 0;
            for (int i = 0; i < count; i++)
            {
                IProject project = workspace.DM_Projects(i);
                if (project != null && project.DM_GetDocumentFromPath(documentName) != null)
                {
                    return project;
                }
            }

            return null;
        }

        public IPCB_Board GetCurrentBoard()
        {
            return DXP.GlobalVars.PCBServer?.GetCurrentPCBBoard();
        }

        /// <summary>
        /// Selects the object on the board, alone.
        /// </summary>
        public void HighlightPrimitive(IPCB_Primitive primitive)
        {
            IPCB_Board board = primitive.GetState_Board();
            board.AddObjectToHighlightObjectList(primitive);
            board.SetState_Navigate_HighlightObjectList(new THighlightMethodSet(THighlightMethod.eHighlightMethod_Select), true);
        }
    }
}
