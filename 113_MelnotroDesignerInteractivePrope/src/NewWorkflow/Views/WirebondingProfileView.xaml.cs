/*
 * Code-behind for a Decorator view marked with HasCustomReadOnlyBehavior; its constructor loads
 * its XAML markup through InitializeComponent.
 */
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

[HasCustomReadOnlyBehavior]
public partial class WirebondingProfileView : Decorator
{
    public WirebondingProfileView()
    {
        InitializeComponent();
    }
}
