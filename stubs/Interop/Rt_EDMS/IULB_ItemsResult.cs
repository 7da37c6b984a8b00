// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemsResult.
namespace Rt_EDMS
{
    public interface IULB_ItemsResult : IEDM_AsyncResult
    {
        IULB_ItemRevisionList GetItemRevisions();
        int Count { get; }
        rt_basic.IInterfaceList GetItemDescControlList();
        string VaultGUID();
        IEDM_Context GetContext();
        IULB_Item GetItemByGUID(string itemGuid);
        IULB_ItemRevision GetItemRevisionByGUID(string itemRevisionGuid);
        int GetRevisionsCount();
        IULB_ItemRevision GetItemRevision(int index);
    }
}
