namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Location row of the schematic properties panel; its view model is LocationViewModel.
    /// </summary>
    public partial class LocationView
    {
        public LocationView()
        {
            InitializeComponent();
        }
    }
}
