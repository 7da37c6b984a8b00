/*
 * Turns a no-ERC symbol value into its display text by looking the value up in a shared table of
 * no-ERC symbol strings.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchNoERCSymbolConverter : IValueConverter<TNoERCSymbol>
    {
        string IValueConverter<TNoERCSymbol>.ToString(TNoERCSymbol value, IComparisonContext context)
        {
            return Consts.cNoERCSymbolStrings[value];
        }
    }
}
