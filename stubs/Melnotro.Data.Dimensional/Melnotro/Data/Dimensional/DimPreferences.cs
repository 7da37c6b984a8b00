// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.DimPreferences.

namespace Melnotro.Data.Dimensional
{
    /// <summary>The units a user works in, chosen by a profile.</summary>
    public class DimPreferences
    {
        public DimPreferences(DimProfile profile)
        {
            Profile = profile;
        }

        public DimProfile Profile { get; }
    }
}
