// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.DimensionlessUnit.

namespace Melnotro.Data.Dimensional
{
    public enum DimensionlessUnit
    {
        Null
    }
}
