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

        /// <summary>The flags named in the set are on.</summary>
        public TEDMS_VaultFlags(TEDMS_VaultFlag[] flags)
        {
            this = default(TEDMS_VaultFlags);
            foreach (var flag in flags)
            {
                IsAllowEAC |= flag == TEDMS_VaultFlag.IsAllowEAC;
                IsBasicAccessOnly |= flag == TEDMS_VaultFlag.IsBasicAccessOnly;
                IsCompression |= flag == TEDMS_VaultFlag.IsCompression;
                IsRefreshSchema |= flag == TEDMS_VaultFlag.IsRefreshSchema;
                IsResync |= flag == TEDMS_VaultFlag.IsResync;
                IsTwoWaySync |= flag == TEDMS_VaultFlag.IsTwoWaySync;
                IsUsePagination |= flag == TEDMS_VaultFlag.IsUsePagination;
            }
        }
    }
}
