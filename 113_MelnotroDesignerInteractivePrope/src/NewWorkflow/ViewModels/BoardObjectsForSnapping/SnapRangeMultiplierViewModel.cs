/*
 * Wraps a snap range given as a multiple of the snap grid. Its text is built from the number, so
 * 2.5 gives "2.5x Snap Grid", formatted with the current culture.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardObjectsForSnapping;

internal class SnapRangeMultiplierViewModel : NotifyPropertyChangedBase, ISnapRangeViewModel
{
    public SnapRangeMultiplierViewModel(double value)
    {
        Value = value;
    }

    public double Value { get; }

    public string Name => GetRangeMultiplierString(Value);

    /// <summary>
    /// Static, so a multiplier can be labelled without creating a view model.
    /// </summary>
    public static string GetRangeMultiplierString(double value)
    {
        return $"{value}x Snap Grid";
    }

    public override string ToString()
    {
        return Name;
    }
}
