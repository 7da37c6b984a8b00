/*
 * Code-behind for a Decorator view whose constructor loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class PreviewViaShieldingView : Decorator
{
    public PreviewViaShieldingView()
    {
        InitializeComponent();
    }
}
