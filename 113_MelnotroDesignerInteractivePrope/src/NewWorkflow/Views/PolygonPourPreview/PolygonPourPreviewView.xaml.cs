/*
 * Code-behind for the polygon pour preview view, marked with HasCustomReadOnlyBehavior. The
 * constructor does nothing except load the XAML content.
 */
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for PolygonPourPreviewView.xaml
    /// </summary>
    [HasCustomReadOnlyBehavior]
    public partial class PolygonPourPreviewView
    {
        public PolygonPourPreviewView()
        {
            InitializeComponent();
        }
    }        
}
