// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemsResult.
namespace Rt_EDMS
{
    public interface IULB_ItemsResult : IEDM_AsyncResult
    {
        IULB_ItemRevisionList GetItemRevisions();
    }
}
