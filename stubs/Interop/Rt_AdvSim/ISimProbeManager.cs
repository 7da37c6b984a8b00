// Stand-in for the host's interop interface Rt_AdvSim.ISimProbeManager.
namespace Rt_AdvSim
{
    public interface ISimProbeManager
    {
    }
}
