// Stand-in for the host's interop interface Rt_AdvSim.ISimProfileManager.
namespace Rt_AdvSim
{
    public interface ISimProfileManager
    {
        ISimProfile GetActiveProfile();
        int GetProfileCount();
        ISimProfile GetProfile(int index);
    }
}
