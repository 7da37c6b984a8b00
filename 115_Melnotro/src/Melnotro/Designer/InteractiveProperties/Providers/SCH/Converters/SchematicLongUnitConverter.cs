/*
 * Same unit conversion as SchematicUnitConverter, but edited text is parsed back to a long.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Converters
{
    public class SchematicLongUnitConverter : SchematicUnitConverter
    {
        protected override Type TargetType { get; } = typeof(long);
    }
}
