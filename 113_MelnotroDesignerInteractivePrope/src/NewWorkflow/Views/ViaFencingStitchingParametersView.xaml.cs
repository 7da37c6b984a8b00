/*
 * Code-behind for a Decorator view whose constructor only loads its markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaFencingStitchingParametersView : Decorator
{
    public ViaFencingStitchingParametersView()
    {
        InitializeComponent();
    }
}
