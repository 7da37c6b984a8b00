// Stand-in for the host's interop interface Rt_AdvSim.ISimProbe.
namespace Rt_AdvSim
{
    public interface ISimProbe
    {
        int GetProbeSchProbeCount();
        RT_Workspace.INetItem GetProbeSchProbe(int index);
        bool HasFatalErrors();
        bool GetProbeEnabledForAnalysis(TSimAnalysisType analysisType);
        string GetProbeName();
        TSimProbeType GetProbeProbeType();
    }
}
