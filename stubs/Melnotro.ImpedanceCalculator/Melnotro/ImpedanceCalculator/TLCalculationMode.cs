// Stand-in for the host's impedance calculator type Melnotro.ImpedanceCalculator.TLCalculationMode.

namespace Melnotro.ImpedanceCalculator
{
    public enum TLCalculationMode
    {
        IndicatedWidth,
        IndicatedSpacing,
        IndicatedBoth
    }
}
