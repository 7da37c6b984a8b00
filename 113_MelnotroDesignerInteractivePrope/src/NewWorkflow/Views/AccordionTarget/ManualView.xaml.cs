namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionTarget
{
    /// <summary>
    /// Interaction logic for ManualView.xaml
    /// </summary>
    public partial class ManualView
    {
        /// <summary>
        /// Loads the XAML markup; named elements exist only after this call.
        /// </summary>
        public ManualView()
        {
            InitializeComponent();
        }
    }
}
