// Stand-in for the host's interop interface Rt_EDMS.IEDM_AsyncResultList.
namespace Rt_EDMS
{
    public interface IEDM_AsyncResultList
    {
        int GetResultCount();
        void Add(IEDM_AsyncResult result);
        void Remove(IEDM_AsyncResult result);
        void CancelAndClearAll();
    }
}
