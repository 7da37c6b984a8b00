// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.LengthUnit.

namespace Melnotro.Data.Dimensional
{
    public enum LengthUnit
    {
        Microns,
        Mil,
        Millimeter
    }
}
