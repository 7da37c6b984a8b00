/*
 * Code-behind whose constructor only loads the XAML markup through InitializeComponent, with no
 * other logic here.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.NetInformation.Resources
{
    /// <summary>
    /// Interaction logic for DiffPairInfoView.xaml
    /// </summary>
    public partial class DiffPairInfoView
    {
        public DiffPairInfoView()
        {
            InitializeComponent();
        }
    }
}
