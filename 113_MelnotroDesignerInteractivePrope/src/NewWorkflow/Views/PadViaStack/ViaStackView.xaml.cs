namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PadViaStack
{
    /// <summary>
    /// Interaction logic for ViaStackView.xaml
    /// </summary>
    public partial class ViaStackView
    {

        /// <summary>
        /// InitializeComponent loads the XAML markup; named elements are unavailable before it
        /// runs.
        /// </summary>
        public ViaStackView()
        {
            this.InitializeComponent();
        }
    }
}
