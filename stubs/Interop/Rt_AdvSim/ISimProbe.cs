// Stand-in for the host's interop interface Rt_AdvSim.ISimProbe.
namespace Rt_AdvSim
{
    public interface ISimProbe
    {
    }
}
