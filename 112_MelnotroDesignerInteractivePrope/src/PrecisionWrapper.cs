using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// A number of decimal places offered for a table's dimensions; the panel matches a value to
    /// its list entry by the number.
    /// </summary>
    public class PrecisionWrapper : BaseWrapper<int>
    {
        public PrecisionWrapper(int precision)
            : base(precision)
        {
        }

        public PrecisionWrapper(int precision, string displayValue)
            : base(precision, displayValue)
        {
        }
    }
}
