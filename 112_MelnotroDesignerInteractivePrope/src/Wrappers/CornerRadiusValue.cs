/*
 * Immutable value that bundles a numeric corner radius, a percent-mode flag and a percent figure;
 * all three are set only through the constructor and are read-only afterwards.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

public struct CornerRadiusValue
{
    public CornerRadiusValue(SmartNumericValue<int> value, bool usePercent, double percent)
    {
        this.Value = value;
        UsePercent = usePercent;
        this.Percent = percent;
    }
    public SmartNumericValue<int> Value { get; }
    public bool UsePercent { get; }
    public double Percent { get; }
}
