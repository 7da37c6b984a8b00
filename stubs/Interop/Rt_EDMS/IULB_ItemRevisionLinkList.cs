// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemRevisionLinkList.
namespace Rt_EDMS
{
    public interface IULB_ItemRevisionLinkList
    {
        System.Collections.Generic.IEnumerable<IULB_ItemRevisionLink> GetEnumerable();
    }
}
