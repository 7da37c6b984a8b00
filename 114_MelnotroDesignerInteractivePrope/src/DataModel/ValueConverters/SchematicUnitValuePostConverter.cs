/*
 * Schematic version of UnitValuePostConverter. It picks the rounding precision from its
 * measurement system and then passes the value and the rounded old value to the base ConvertValue.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;

public class SchematicUnitValuePostConverter : UnitValuePostConverter
{
    public SchematicUnitValuePostConverter(MeasurementSystem measurementSystem)
        : base(measurementSystem)
    {
    }

    public override object Convert(object value, object parameter)
    {
        // Three digits for Mils and two otherwise, the same precision SchematicUnitValueConverter
        // uses for display.
        int digitsAfterComa = (MeasurementSystem == MeasurementSystem.Mils) ? 3 : 2;
        var oldValue = GetOldValue(parameter, digitsAfterComa);
        return ConvertValue(value, oldValue);
    }
}
