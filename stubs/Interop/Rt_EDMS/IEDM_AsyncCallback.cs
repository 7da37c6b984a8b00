// Stand-in for the host's interop interface Rt_EDMS.IEDM_AsyncCallback.
namespace Rt_EDMS
{
    public interface IEDM_AsyncCallback
    {
        void HandleResult(IEDM_AsyncResult result);
    }
}
