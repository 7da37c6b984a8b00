// Stand-in for the host's interop interface Rt_AdvSim.ISimProbeManager.
namespace Rt_AdvSim
{
    public interface ISimProbeManager
    {
        void LoadFromProject(RT_Workspace.IProject project);
        int GetProbeCount();
        ISimProbe GetProbe(int index);
    }
}
