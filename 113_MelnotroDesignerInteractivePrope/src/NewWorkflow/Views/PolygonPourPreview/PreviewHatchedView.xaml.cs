/*
 * Code-behind for the hatched polygon pour preview; the constructor does nothing except load its
 * XAML content.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for PreviewHatchedView.xaml
    /// </summary>
    public partial class PreviewHatchedView
    {
        public PreviewHatchedView()
        {
            InitializeComponent();
        }
    }
}
