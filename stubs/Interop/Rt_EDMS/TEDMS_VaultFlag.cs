// Stand-in for the host's interop enum Rt_EDMS.TEDMS_VaultFlag.
namespace Rt_EDMS
{
    public enum TEDMS_VaultFlag
    {
        IsAllowEAC,
        IsBasicAccessOnly,
        IsCompression,
        IsRefreshSchema,
        IsResync,
        IsTwoWaySync,
        IsUsePagination,
        eDMFlag_GetRevisionForBranches
    }
}
