using System;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;

/// <summary>
/// Resolves a relative length expression, where "!" stands for the object's current value, such as
/// "!+10mil": the expression (value) is evaluated against the stored internal number (parameter) and
/// the result is returned in internal units.
/// </summary>
public abstract class UnitValuePostConverter : IPostprocessValueConverter
{
    private const string OldValueSymbol = "!";

    protected UnitValuePostConverter(MeasurementSystem measurementSystem)
    {
        MeasurementSystem = measurementSystem;
    }

    public MeasurementSystem MeasurementSystem { get; }

    public abstract object Convert(object value, object parameter);

    /// <summary>The stored internal value in the current units, rounded as it is shown.</summary>
    protected decimal GetOldValue(object parameter, int digitsAfterComa)
    {
        return Math.Round(Converter.InternalToMeasurementSystem(System.Convert.ToInt64(parameter), MeasurementSystem) ?? 0, digitsAfterComa);
    }

    /// <summary>Evaluates the expression with the old value in place of "!"; null when it does not evaluate.</summary>
    protected object ConvertValue(object value, decimal oldValue)
    {
        var expression = (value as string)?.Replace(OldValueSymbol, oldValue.ToString(CultureInfo.InvariantCulture));
        var result = MathStringEvaluator.Evaluate(ValueToActualValueMeasurementConverter.Convert(expression, MeasurementSystem));
        return result == null ? null : Converter.MeasurementSystemToInternal((decimal)result.Value, MeasurementSystem);
    }
}
