// Stand-in for the host's interop interface RT_ClientServerInterface.IServerDocumentExpandable.
namespace RT_ClientServerInterface
{
    public interface IServerDocumentExpandable : IServerDocument
    {
        void PlaceSnippet(string dataFullFileName, string vaultGuid, string itemRevisionGuid, IServerDocumentView view, bool placeAsBlock);
    }
}
