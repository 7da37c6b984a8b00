/*
 * Maps the sheet border style to Standard or Ansi, dropping the ST_ prefix; any other value is
 * rendered with the enum's own ToString so it still appears in the difference.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchSheetDocumentBorderStyleConverter : IValueConverter<TSheetDocumentBorderStyle>
    {
        string IValueConverter<TSheetDocumentBorderStyle>.ToString(TSheetDocumentBorderStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TSheetDocumentBorderStyle.ST_Standard:
                    return "Standard";
                case TSheetDocumentBorderStyle.ST_Ansi:
                    return "Ansi";
                default:
                    return value.ToString();
            }
        }
    }
}
