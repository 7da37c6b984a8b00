// Stand-in for the host's interop class Rt_EDMS.EDMS_TYPES: the vault client's option enums.
namespace Rt_EDMS
{
    public static class EDMS_TYPES
    {
        public enum EDMD_ULB_SUBITEMS_API_LEVEL
        {
            EDMD_ULB_SUBITEMS_API_LEVEL_PRIMARY
        }

        public enum EDMD_ULB_VIEWTYPE
        {
            EDMD_ULB_VIEWTYPE_NORMAL
        }
    }
}
