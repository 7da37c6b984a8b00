/*
 * Code-behind for a Decorator view; the constructor loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaFencingDrillPairView : Decorator
{
    public ViaFencingDrillPairView()
    {
        InitializeComponent();
    }
}
