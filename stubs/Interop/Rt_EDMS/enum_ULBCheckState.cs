// Stand-in for the host's interop enum Rt_EDMS.enum_ULBCheckState.
namespace Rt_EDMS
{
    public enum enum_ULBCheckState
    {
        ULB_CS_All
    }
}
