namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The PowerObjectNameMapping row of the schematic properties panel; its view model is PowerObjectNameMappingViewModel.
    /// </summary>
    public partial class PowerObjectNameMappingView
    {
        public PowerObjectNameMappingView()
        {
            InitializeComponent();
        }
    }
}
