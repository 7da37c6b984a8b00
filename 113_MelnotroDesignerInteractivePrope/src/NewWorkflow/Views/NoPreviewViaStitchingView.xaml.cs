/*
 * Single-child WPF Decorator; the constructor's InitializeComponent call builds the look declared
 * in the matching XAML.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    public partial class NoPreviewViaStitchingView : Decorator
    {
        public NoPreviewViaStitchingView()
        {
            InitializeComponent();
        }
    }
}
