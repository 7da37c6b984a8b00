/*
 * Wraps an advanced-simulation profile, passing its id, name and configuration string through;
 * each reads null, and setting Config does nothing, when no profile was given, and ToString
 * returns the name.
 */
using Rt_AdvSim;

namespace BrivoMex.Common.DocumentViews.Models.Profiles
{
    public class SimulationProfile
    {
        public SimulationProfile(ISimProfile profile)
        {
            Profile = profile;
        }

        public ISimProfile Profile { get; }
        public string Id => Profile?.GetProfileId();
        public string Name => Profile?.GetProfileName();

        public string Config
        {
            get => Profile?.GetConfigParameters();
            set => Profile?.SetConfigParameters(value);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
