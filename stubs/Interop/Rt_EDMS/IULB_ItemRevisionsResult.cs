// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemRevisionsResult.
namespace Rt_EDMS
{
    public interface IULB_ItemRevisionsResult : IEDM_AsyncResult
    {
        IULB_ItemRevisionList GetItemRevisions();
        string VaultGUID();
        IEDM_Result GetOutput();
        IULB_ItemRevision GetFirstItemRevision();
    }
}
