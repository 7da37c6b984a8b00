/*
 * Formats seconds as picoseconds with at most one decimal in invariant culture; for example,
 * 1.25e-10 gives 125picosec.
 */
using System.Globalization;
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbSecondsConverter : PcbValueConverter<double>
    {
        public override string ToString(double value, IPcbComparisonContext context)
        {
            return (value*1e12).ToString("0.#", CultureInfo.InvariantCulture) + "picosec";
        }
    }
}
