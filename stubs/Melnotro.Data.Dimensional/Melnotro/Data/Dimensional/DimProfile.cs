// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.DimProfile.

namespace Melnotro.Data.Dimensional
{
    public enum DimProfile
    {
        International
    }
}
