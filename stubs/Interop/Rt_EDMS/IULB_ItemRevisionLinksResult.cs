// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemRevisionLinksResult.
namespace Rt_EDMS
{
    public interface IULB_ItemRevisionLinksResult : IEDM_AsyncResult
    {
        IULB_ItemRevisionLinkList GetItemRevisionLinks();
        IEDM_Result GetOutput();
    }
}
