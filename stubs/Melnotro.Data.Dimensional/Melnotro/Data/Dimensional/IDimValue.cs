// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.IDimValue.

namespace Melnotro.Data.Dimensional
{
    public interface IDimValue
    {
        double Value { get; }
    }
}
