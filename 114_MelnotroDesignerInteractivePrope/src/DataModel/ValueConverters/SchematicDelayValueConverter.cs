/*
 * Shows delay values in picoseconds in the schematic and passes parsing of entered text to the
 * shared Converter helper.
 */
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;

public class SchematicDelayValueConverter : DelayValueConverter
{
    public override string GetStringValue(object value)
    {
        // The value is treated as seconds and divided by 1e-12. Example: 1.5e-9 becomes "1500ps".
        // Up to three decimals are kept, formatted with the invariant culture.
        return string.Format(((System.Convert.ToDouble(value) / 1e-12).ToString("0.###", CultureInfo.InvariantCulture) + "ps"));
    }

    public override void ConvertValueFromString(string strValue, ref MeasurementSystem measurement, ref string value)
    {
        // Parses strValue into the value ref parameter.
        Converter.ParseValueFromString(strValue, ref measurement, ref value);
    }
}
