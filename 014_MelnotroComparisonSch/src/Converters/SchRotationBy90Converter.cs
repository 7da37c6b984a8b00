/*
 * Converts a 90-degree rotation to text by delegating to SchematicUtils.RotationBy90ToString; the
 * comparison context plays no part.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Edp.Interfaces;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchRotationBy90Converter : IValueConverter<TRotationBy90>
    {
        string IValueConverter<TRotationBy90>.ToString(TRotationBy90 value, IComparisonContext context)
        {
            return SchematicUtils.RotationBy90ToString(value);
        }
    }
}
