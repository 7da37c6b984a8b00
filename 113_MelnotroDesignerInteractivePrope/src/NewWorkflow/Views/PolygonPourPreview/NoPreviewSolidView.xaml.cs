/*
 * Code-behind for the solid "no preview" polygon pour view; the constructor only loads the XAML
 * markup.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for NoPreviewSolidView.xaml
    /// </summary>
    public partial class NoPreviewSolidView
    {
        public NoPreviewSolidView()
        {
            InitializeComponent();
        }
    }
}
