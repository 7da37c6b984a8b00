// Stand-in for the host's interop interface Rt_EDMS.IEDM_AsyncResult.
namespace Rt_EDMS
{
    public interface IEDM_AsyncResult
    {
        bool IsDone();
        void CancelCallback();
        IEDM_Result GetResult();
    }
}
