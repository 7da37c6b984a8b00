/*
 * Turns a pin text rotation anchor into display text by looking the value up in
 * Consts.cPinTextRotationAnchorStrings; the context is not used.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchPinTextRotationAnchorConverter : IValueConverter<TPinTextRotationAnchor>
    {
        string IValueConverter<TPinTextRotationAnchor>.ToString(TPinTextRotationAnchor value, IComparisonContext context)
        {
            return Consts.cPinTextRotationAnchorStrings[value];
        }
    }
}
