namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Parameters row of the schematic properties panel; its view model is ParametersViewModel.
    /// </summary>
    public partial class ParametersView
    {
        public ParametersView()
        {
            InitializeComponent();
        }
    }
}
