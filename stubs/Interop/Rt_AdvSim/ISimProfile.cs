// Stand-in for the host's interop interface Rt_AdvSim.ISimProfile.
namespace Rt_AdvSim
{
    public interface ISimProfile
    {
        string GetProfileId();
        string GetProfileName();
        string GetConfigParameters();
        void SetConfigParameters(string value);
    }
}
