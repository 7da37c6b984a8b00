/*
 * Code-behind whose constructor only calls InitializeComponent; the view's content is defined
 * entirely in its XAML markup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.Body3dModelTypes
{
    /// <summary>
    /// Interaction logic for ModelTypeCylinderView.xaml
    /// </summary>
    public partial class ModelTypeCylinderView
    {
        public ModelTypeCylinderView()
        {
            InitializeComponent();
        }
    }
}
