// Stand-in for the host's interop enum Rt_AdvSim.TSimAnalysisType.
namespace Rt_AdvSim
{
    public enum TSimAnalysisType
    {
        eSAT_OP,
        eSAT_DC,
        eSAT_Transient,
        eSAT_SmallSignal,
        eSAT_TF,
        eSAT_PoleZero,
        eSAT_Noise
    }
}
