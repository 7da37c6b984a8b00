/*
 * Turns a sheet symbol type into text by indexing Consts.cSheetSymbolTypeStrings with the value;
 * the context argument is not used.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchSheetSymbolTypeConverter : IValueConverter<TSheetSymbolType>
    {
        string IValueConverter<TSheetSymbolType>.ToString(TSheetSymbolType value, IComparisonContext context)
        {
            return Consts.cSheetSymbolTypeStrings[value];
        }
    }
}
