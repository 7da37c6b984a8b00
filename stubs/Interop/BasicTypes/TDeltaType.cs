// Stand-in for the host's interop enum BasicTypes.TDeltaType.
namespace BasicTypes
{
    public enum TDeltaType
    {
        eDeltaType_b_minus_a,
        eDeltaType_minimum_a_to_b,
        eDeltaType_maximum_a_to_b,
        eDeltaType_average_a_to_b,
        eDeltaType_ac_rms_a_to_b,
        eDeltaType_rms_a_to_b,
        eDeltaType_frequency_a_to_b
    }
}
