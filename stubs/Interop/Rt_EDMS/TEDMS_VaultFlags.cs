// Stand-in for the host's interop record Rt_EDMS.TEDMS_VaultFlags.
namespace Rt_EDMS
{
    public struct TEDMS_VaultFlags
    {
        public bool IsAllowEAC;
        public bool IsBasicAccessOnly;
        public bool IsCompression;
        public bool IsRefreshSchema;
        public bool IsResync;
        public bool IsTwoWaySync;
        public bool IsUsePagination;
        public TEDMS_RevSyncControlMode RevSyncMode;
    }
}
