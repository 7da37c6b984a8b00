// Stand-in for the host's interop interface Rt_EDMS.IULB_FoldersResult.
namespace Rt_EDMS
{
    public interface IULB_FoldersResult : IEDM_AsyncResult
    {
        IULB_FolderList GetFolders();
    }
}
