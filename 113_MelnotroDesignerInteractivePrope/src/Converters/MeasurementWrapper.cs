/*
 * Holds a MeasurementSystem in a dependency property, so a binding can set it and
 * LengthConverter.Validate can read it; the default is Metric.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Windows;

public class MeasurementWrapper : DependencyObject
{
    public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register("Units", typeof(MeasurementSystem), typeof(MeasurementWrapper), new PropertyMetadata(MeasurementSystem.Metric));

    public MeasurementSystem Units
    {
        get
        {
            return (MeasurementSystem)GetValue(MeasurementWrapper.UnitsProperty);
        }
        set
        {
            SetValue(MeasurementWrapper.UnitsProperty, value);
        }
    }
}
