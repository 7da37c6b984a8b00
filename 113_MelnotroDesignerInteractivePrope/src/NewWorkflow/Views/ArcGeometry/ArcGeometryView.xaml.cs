/*
 * Code-behind for a view marked with HasCustomReadOnlyBehavior; the constructor only loads the
 * XAML markup through InitializeComponent.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.ArcGeometry
{
    /// <summary>
    /// Interaction logic for ArcGeometryView.xaml
    /// </summary>
    [Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.HasCustomReadOnlyBehavior]
    public partial class ArcGeometryView
    {
        public ArcGeometryView()
        {
            InitializeComponent();
        }
    }
}
