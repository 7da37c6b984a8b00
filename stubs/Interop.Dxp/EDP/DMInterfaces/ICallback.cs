// Stand-in for the host's interop interface EDP.DMInterfaces.ICallback: the netlister the host hands a client and a document.
namespace EDP.DMInterfaces
{
    public interface ICallback
    {
        void Initialize(DXP.IClient client);
        void SetDocument(RT_Workspace.IDocument document);
        string GenerateNetlist(string parameters);
    }
}
