/*
 * Code-behind for the solid polygon pour preview; the constructor does nothing except load its
 * XAML content.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for PreviewSolidView.xaml
    /// </summary>
    public partial class PreviewSolidView
    {
        public PreviewSolidView()
        {
            InitializeComponent();
        }
    }
}
