// Stand-in for the host's interop record Rt_EDMS.TEDMS_VaultFlags.
namespace Rt_EDMS
{
    public struct TEDMS_VaultFlags
    {
    }
}
