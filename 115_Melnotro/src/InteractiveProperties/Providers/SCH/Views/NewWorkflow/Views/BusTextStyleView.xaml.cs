namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The BusTextStyle row of the schematic properties panel; its view model is BusTextStyleViewModel.
    /// </summary>
    public partial class BusTextStyleView
    {
        public BusTextStyleView()
        {
            InitializeComponent();
        }
    }
}
