// Stand-in for the host's interop interface RT_Workspace.ISheetNumberRecord.
namespace RT_Workspace
{
    public interface ISheetNumberRecord
    {
        string GetUniqueIDPath();
        string GetDocumentName();
        string GetSheetNumber();
    }
}
