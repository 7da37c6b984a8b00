// Stand-in for the host's interop interface Rt_EDMS.IULB_LifeCycleState.
namespace Rt_EDMS
{
    public interface IULB_LifeCycleState
    {
        string GetTextColor();
        string GetHRID();
    }
}
