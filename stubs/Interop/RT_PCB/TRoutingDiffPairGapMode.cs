// Stand-in for the host's interop enum RT_PCB.TRoutingDiffPairGapMode.
namespace RT_PCB
{
    public enum TRoutingDiffPairGapMode
    {
        DifferentialPairGapMode_Max,
        DifferentialPairGapMode_Min,
        DifferentialPairGapMode_Pref
    }
}
