// Stand-in for the host's interop interface Rt_EDesignData.IEDesignData_GUIActions.
namespace Rt_EDesignData
{
    public interface IEDesignData_GUIActions
    {
        bool BrowseFolders(Rt_EDMS.IEDMS_Vault vault, string folderGuid, string caption, object owner, ref Rt_EDMS.IULB_Folder selectedFolder, ref string selectedFolderPath, string folderTypes);
    }
}
