/*
 * Code-behind with no logic of its own: the constructor only calls InitializeComponent, so
 * behavior lives in the XAML.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.NetInformation
{
    /// <summary>
    /// Interaction logic for NetInformationInteractiveView.xaml
    /// </summary>
    public partial class NetInformationInteractiveView
    {
        public NetInformationInteractiveView()
        {
            InitializeComponent();
        }
    }
}
