/*
 * Holds a fixed snap range. The constructor converts the decimal from the given measurement system
 * into an internal integer. Name turns that integer back into text through one shared length
 * converter, and ToString returns the same text for display.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using CommonConverter = Melnotro.Designer.InteractiveProperties.Common.Converter;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardObjectsForSnapping;

internal class SnapRangeFixedViewModel : NotifyPropertyChangedBase, ISnapRangeViewModel
{
    private static readonly LengthValueConverter Converter = new();
    private readonly MeasurementSystem measurementSystem;

    public SnapRangeFixedViewModel(decimal value, MeasurementSystem measurementSystem)
    {
        this.measurementSystem = measurementSystem;
        // The int cast drops any fractional part left after conversion, so Value is always a whole
        // internal unit.
        Value = (int)CommonConverter.MeasurementSystemToInternal(value, measurementSystem);
    }

    public int Value { get; }

    public string Name => (string)Converter.Convert(Value, measurementSystem);

    public override string ToString() => Name;
}
