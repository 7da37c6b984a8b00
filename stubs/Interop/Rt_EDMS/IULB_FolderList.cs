// Stand-in for the host's interop interface Rt_EDMS.IULB_FolderList.
namespace Rt_EDMS
{
    public interface IULB_FolderList : rt_basic.IInterfaceList
    {
        System.Collections.Generic.IEnumerable<IULB_Folder> GetEnumerable();
    }
}
