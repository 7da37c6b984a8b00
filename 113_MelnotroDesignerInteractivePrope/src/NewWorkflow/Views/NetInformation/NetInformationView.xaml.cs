/*
 * Code-behind whose constructor only loads the XAML markup through InitializeComponent, with no
 * other logic here.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.NetInformation
{
    /// <summary>
    /// Interaction logic for NetInformationView.xaml
    /// </summary>
    public partial class NetInformationView
    {
        public NetInformationView()
        {
            InitializeComponent();
        }
    }
}
