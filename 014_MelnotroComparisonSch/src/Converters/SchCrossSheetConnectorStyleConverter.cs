/*
 * Gives the report text for a cross-sheet connector style: the left and right styles get the short
 * names "Left" and "Right", and any other value falls back to the enum's own ToString.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchCrossSheetConnectorStyleConverter : IValueConverter<TCrossSheetConnectorStyle>
    {
        string IValueConverter<TCrossSheetConnectorStyle>.ToString(TCrossSheetConnectorStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TCrossSheetConnectorStyle.eStyleLeft:
                    return "Left";
                case TCrossSheetConnectorStyle.eStyleRight:
                    return "Right";
                // Any other member prints with its full prefixed name, and a value with no defined
                // member prints as its number.
                default:
                    return value.ToString();
            }
        }
    }
}
