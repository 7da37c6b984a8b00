using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
/// <summary>
/// Turns a raw value into display text for a measurement system.
/// </summary>
public interface IValueFormatter
{
    /// <summary>
    /// Formats the value based on the measurement system provided.
    /// </summary>
    /// <param name="value">The value to be formatted.</param>
    /// <param name="measurementSystem">The measurement system to use for formatting.</param>
    /// <returns>The formatted value as a string.</returns>
    string FormatValue(object value, MeasurementSystem measurementSystem);
}
