/*
 * Code-behind whose constructor builds the view from its XAML markup through InitializeComponent.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaFencingStitchingRuleView
{
    public ViaFencingStitchingRuleView()
    {
        InitializeComponent();
    }
}
