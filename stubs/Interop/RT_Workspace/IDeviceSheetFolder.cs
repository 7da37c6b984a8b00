// Stand-in for the host's interop interface RT_Workspace.IDeviceSheetFolder.
namespace RT_Workspace
{
    public interface IDeviceSheetFolder
    {
        string DM_FolderPath();
        bool DM_IncludeSubFolders();
    }
}
