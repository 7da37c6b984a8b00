// Stand-in for the host's interop interface RT_Workspace.ISheetSymbol.
namespace RT_Workspace
{
    public interface ISheetSymbol
    {
        IDocument DM_ChildSheet(int index);
        int DM_ChildSheetCount();
        string DM_PhysicalDesignator();
        string DM_UniqueId();
    }
}
