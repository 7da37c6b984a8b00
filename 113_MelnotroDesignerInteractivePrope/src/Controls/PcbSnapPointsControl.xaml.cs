/*
 * Code-behind for a XAML-defined control: the constructor loads the markup, and the class adds one
 * bindable flag, Is3DSnappingSupported, which defaults to true so 3D snapping counts as supported
 * until a binding says otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

/// <summary>
/// Interaction logic for PcbSnapPointsControl.xaml
/// </summary>
public partial class PcbSnapPointsControl : UserControl
{
    public static readonly DependencyProperty Is3DSnappingSupportedProperty = DependencyProperty.Register(
        nameof(Is3DSnappingSupported), typeof(bool), typeof(PcbSnapPointsControl), new PropertyMetadata(true));

    public bool Is3DSnappingSupported
    {
        get => (bool)GetValue(Is3DSnappingSupportedProperty);
        set => SetValue(Is3DSnappingSupportedProperty, value);
    }

    public PcbSnapPointsControl()
    {
        InitializeComponent();
    }
}
