/*
 * Treats two length values as equal when LengthValueConverter formats them to the same text in the
 * measurement system given to the constructor. Equality therefore follows the displayed form
 * rather than the raw values.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System;

public class LengthDefinedValueConverter : IDefinedValueComparer
{
    private LengthValueConverter converter = new LengthValueConverter();
    private MeasurementSystem measurementSystem;

    public LengthDefinedValueConverter(MeasurementSystem measurementSystem)
    {
        this.measurementSystem = measurementSystem;
    }

    public bool DefinedEquals(object first, object second)
    {
        // Both casts expect the converter to return a string or null.
        var viewFirst = (string)converter.Convert(first, measurementSystem);
        var viewSecond = (string)converter.Convert(second, measurementSystem);

        return Equals(viewFirst, viewSecond);
    }
}
