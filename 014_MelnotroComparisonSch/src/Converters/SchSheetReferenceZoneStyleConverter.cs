/*
 * Names a reference zone style Default or ASME by removing the RZS_ prefix; any other value falls
 * back to the enum's ToString so comparisons still produce readable text.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchSheetReferenceZoneStyleConverter : IValueConverter<TSheetReferenceZoneStyle>
    {
        string IValueConverter<TSheetReferenceZoneStyle>.ToString(TSheetReferenceZoneStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TSheetReferenceZoneStyle.RZS_Default:
                    return "Default";
                case TSheetReferenceZoneStyle.RZS_ASME:
                    return "ASME";
                default:
                    return value.ToString();
            }
        }
    }
}
