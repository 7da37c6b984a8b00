// Stand-in for the host's interop enum Rt_EDMS.TEDMS_RevSyncControlMode.
namespace Rt_EDMS
{
    public enum TEDMS_RevSyncControlMode
    {
        EDMS_SYNC_REV_DEFAULT_OPTION
    }
}
