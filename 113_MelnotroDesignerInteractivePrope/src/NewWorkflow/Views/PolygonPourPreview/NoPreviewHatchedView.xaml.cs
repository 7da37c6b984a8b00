/*
 * Code-behind for the hatched "no preview" polygon pour view; the constructor only loads its XAML.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for NoPreviewHatchedView.xaml
    /// </summary>
    public partial class NoPreviewHatchedView
    {
        public NoPreviewHatchedView()
        {
            InitializeComponent();
        }
    }
}
