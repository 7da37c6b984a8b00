// Stand-in for the host's interop interface Rt_AdvSim.ISimSupportPreferences.
namespace Rt_AdvSim
{
    public interface ISimSupportPreferences
    {
        string GetModelPath();
    }
}
