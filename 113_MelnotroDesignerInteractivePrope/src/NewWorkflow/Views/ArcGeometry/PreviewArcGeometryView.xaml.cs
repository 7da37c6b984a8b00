/*
 * Code-behind whose constructor only calls InitializeComponent, so all layout and bindings come
 * from the XAML markup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.ArcGeometry
{
    /// <summary>
    /// Interaction logic for PreviewArcGeometryView.xaml
    /// </summary>
    public partial class PreviewArcGeometryView
    {
        public PreviewArcGeometryView()
        {
            InitializeComponent();
        }
    }
}
