// Stand-in for the host's interop interface RT_Workspace.ISheetEntry.
namespace RT_Workspace
{
    public interface ISheetEntry : INetItem
    {
        string DM_SheetName();
    }
}
