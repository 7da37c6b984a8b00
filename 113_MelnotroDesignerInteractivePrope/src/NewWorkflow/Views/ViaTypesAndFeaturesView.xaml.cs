/*
 * Code-behind for a Decorator view; its constructor loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaTypesAndFeaturesView : Decorator
{
    public ViaTypesAndFeaturesView()
    {
        InitializeComponent();
    }
}
