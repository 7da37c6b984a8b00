// Stand-in for the host's interop enum Rt_AdvSim.TSimProbeType.
namespace Rt_AdvSim
{
    public enum TSimProbeType
    {
        eSPT_Net,
        eSimProbeTypeVoltage,
        eSimProbeTypeDifferentialVoltage,
        eSimProbeTypeCurrent,
        eSimProbeTypePower
    }
}
