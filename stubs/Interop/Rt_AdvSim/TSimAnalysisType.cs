// Stand-in for the host's interop enum Rt_AdvSim.TSimAnalysisType.
namespace Rt_AdvSim
{
    public enum TSimAnalysisType
    {
    }
}
