// Stand-in for the host's interop interface SCHInterfaces.ISchDocumentCollection.
namespace SCHInterfaces
{
    public interface ISchDocumentCollection
    {
        int GetCount();
        ISchDocument GetDocument(int argIndex);
        void AddDocument(ISchDocument argBoard);
        void RemoveDocument(ISchDocument argBoard);
    }
}
