// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemRevisionList.
namespace Rt_EDMS
{
    public interface IULB_ItemRevisionList : RT_CommonInterfaces.IInterfaces
    {
        System.Collections.Generic.IEnumerable<IULB_ItemRevision> GetEnumerable();
    }
}
