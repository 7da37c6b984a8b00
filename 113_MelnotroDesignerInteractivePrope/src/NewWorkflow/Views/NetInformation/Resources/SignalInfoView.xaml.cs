/*
 * Code-behind for a view whose constructor only calls InitializeComponent to load its XAML markup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.NetInformation.Resources
{
    /// <summary>
    /// Interaction logic for SignalInfoView.xaml
    /// </summary>
    public partial class SignalInfoView
    {
        public SignalInfoView()
        {
            InitializeComponent();
        }
    }
}
