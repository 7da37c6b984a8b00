/*
 * Code-behind with no logic of its own: the constructor only calls InitializeComponent, so
 * behavior lives in the XAML markup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.NetInformation
{
    /// <summary>
    /// Interaction logic for DiffPairInformationInteractiveView.xaml
    /// </summary>
    public partial class DiffPairInformationInteractiveView
    {
        public DiffPairInformationInteractiveView()
        {
            InitializeComponent();
        }
    }
}
