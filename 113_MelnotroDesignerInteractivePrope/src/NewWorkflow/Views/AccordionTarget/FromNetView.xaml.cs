namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionTarget
{
    /// <summary>
    /// Interaction logic for FromNetView.xaml
    /// </summary>
    public partial class FromNetView
    {
        /// <summary>
        /// Loads the XAML markup; named elements exist only after this call.
        /// </summary>
        public FromNetView()
        {
            InitializeComponent();
        }
    }
}
