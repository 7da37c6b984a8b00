// Stand-in for the host's impedance calculator type Melnotro.ImpedanceCalculator.TLConfig.

namespace Melnotro.ImpedanceCalculator
{
    /// <summary>A transmission line configuration of the impedance calculator.</summary>
    public class TLConfig
    {
        private readonly bool coated;

        public TLConfig(bool coated)
        {
            this.coated = coated;
        }

        public bool IsCoated() => coated;
    }
}
