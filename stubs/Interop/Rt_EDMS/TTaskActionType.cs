// Stand-in for the host's interop enum Rt_EDMS.TTaskActionType.
namespace Rt_EDMS
{
    public enum TTaskActionType
    {
        rtActionUndefined,
        rtActionRequest,
        rtActionApprove,
        rtActionReject,
        rtActionCancel,
        rtActionRemind,
        rtActionAwaiting
    }
}
