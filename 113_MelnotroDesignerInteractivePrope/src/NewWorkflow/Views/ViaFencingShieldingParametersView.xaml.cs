/*
 * Code-behind for a Decorator view whose constructor only loads its markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaFencingShieldingParametersView : Decorator
{
    public ViaFencingShieldingParametersView()
    {
        InitializeComponent();
    }
}
