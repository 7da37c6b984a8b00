/*
 * Code-behind whose constructor only calls InitializeComponent, so all layout and bindings come
 * from the XAML markup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.ArcGeometry
{
    /// <summary>
    /// Interaction logic for NoPreviewArcGeometryView.xaml
    /// </summary>
    public partial class NoPreviewArcGeometryView
    {
        public NoPreviewArcGeometryView()
        {
            InitializeComponent();
        }
    }
}
