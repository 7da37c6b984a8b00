using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.AlternatePinFunctions
{
    /// <summary>
    /// Reads the alternate functions a multifunctional pin's name lists.
    /// </summary>
    public static class AlternatePinFunctionUtils
    {
        private const char FunctionSeparator = '/';

        /// <summary>
        /// The functions of a name such as "PA0/ADC_IN0/TIM2_CH1", trimmed, empty ones dropped, in
        /// order; null when the name lists no alternate functions (no separator).
        /// </summary>
        public static IReadOnlyList<string> ExtractAlternatePinFunctions(string pinName)
        {
            if (string.IsNullOrEmpty(pinName) || pinName.IndexOf(FunctionSeparator) < 0)
            {
                return null;
            }
            return pinName.Split(FunctionSeparator).Select(f => f.Trim()).Where(f => f.Length != 0).ToList();
        }
    }
}
