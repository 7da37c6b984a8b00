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
        public bool IsLoadFile;
        public bool IsLoadThumbnail;

        public static readonly TEDMS_VaultFlags eEDMS_LoadFile = new TEDMS_VaultFlags { IsLoadFile = true };
        public static readonly TEDMS_VaultFlags eEDMS_LoadThumbnail = new TEDMS_VaultFlags { IsLoadThumbnail = true };

        /// <summary>Callers that write the flags as a set start from 0, no flag.</summary>
        public static implicit operator TEDMS_VaultFlags(int noFlags) => default(TEDMS_VaultFlags);

        /// <summary>The flags on in either.</summary>
        public static TEDMS_VaultFlags operator |(TEDMS_VaultFlags a, TEDMS_VaultFlags b) => new TEDMS_VaultFlags
        {
            IsAllowEAC = a.IsAllowEAC | b.IsAllowEAC, IsBasicAccessOnly = a.IsBasicAccessOnly | b.IsBasicAccessOnly,
            IsCompression = a.IsCompression | b.IsCompression, IsRefreshSchema = a.IsRefreshSchema | b.IsRefreshSchema,
            IsResync = a.IsResync | b.IsResync, IsTwoWaySync = a.IsTwoWaySync | b.IsTwoWaySync, IsUsePagination = a.IsUsePagination | b.IsUsePagination,
            IsLoadFile = a.IsLoadFile | b.IsLoadFile, IsLoadThumbnail = a.IsLoadThumbnail | b.IsLoadThumbnail,
            RevSyncMode = a.RevSyncMode
        };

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
