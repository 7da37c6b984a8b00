// Stand-in for the host's interop interface Rt_EDMS.IULB_Folder.
namespace Rt_EDMS
{
    public interface IULB_Folder
    {
        string GetGUID();
        string GetParentFolderGUID();
        string GetHRID();
        bool GetIsActive();
    }
}
