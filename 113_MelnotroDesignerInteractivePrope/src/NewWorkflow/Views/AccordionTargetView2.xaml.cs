namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// The accordion's target row, which the Initializer names and no part holds: its plainest form,
    /// bound to AccordionTargetViewModel2.
    /// </summary>
    public partial class AccordionTargetView2
    {
        public AccordionTargetView2()
        {
            InitializeComponent();
        }
    }
}
