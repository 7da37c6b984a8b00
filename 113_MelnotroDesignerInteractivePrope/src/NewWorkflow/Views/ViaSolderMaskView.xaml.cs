/*
 * Code-behind for a Decorator view that loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaSolderMaskView : Decorator
{
    public ViaSolderMaskView()
    {
        InitializeComponent();
    }
}
