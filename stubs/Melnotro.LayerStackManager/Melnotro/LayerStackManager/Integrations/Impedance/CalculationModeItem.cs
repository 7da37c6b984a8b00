// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Impedance.CalculationModeItem.
using Melnotro.ImpedanceCalculator;

namespace Melnotro.LayerStackManager.Integrations.Impedance
{
    public class CalculationModeItem
    {
        public CalculationModeItem(TLCalculationMode mode, string name)
        {
            Mode = mode;
            Name = name;
        }

        public TLCalculationMode Mode { get; }

        public string Name { get; }
    }
}
