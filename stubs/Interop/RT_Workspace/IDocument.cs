// Stand-in for the host's interop interface RT_Workspace.IDocument.
using RT_ClientServerInterface;

namespace RT_Workspace
{
    public interface IDocument
    {
        bool DM_DocumentIsLoaded();
        void DM_LoadDocument();
        IServerDocument DM_ServerDocument();
        string DM_FullPath();
    }
}
