/*
 * Code-behind for a Decorator view; the constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class PreviewViaStitchingView : Decorator
{
    public PreviewViaStitchingView()
    {
        InitializeComponent();
    }
}
