// Stand-in for the host's interop interface RT_LogicalDocument.ILogicalDocument.
namespace RT_LogicalDocument
{
    public interface ILogicalDocument
    {
        int GetPhysicalDocumentCount();
        string GetPhysicalDocuments(int index);
    }
}
