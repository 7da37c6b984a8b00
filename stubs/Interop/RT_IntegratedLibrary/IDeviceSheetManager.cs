// Stand-in for the host's interop interface RT_IntegratedLibrary.IDeviceSheetManager.
namespace RT_IntegratedLibrary
{
    public interface IDeviceSheetManager
    {
        int GetFoldersCount();
        string GetFolders_FolderPath(int index);
        bool GetFolders_SearchSubFolders(int index);
        bool BrowseDeviceSheet(ref string initialDirectory, out string fileName);
    }
}
