namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Orientation row of the schematic properties panel; its view model is OrientationViewModel.
    /// </summary>
    public partial class OrientationView
    {
        public OrientationView()
        {
            InitializeComponent();
        }
    }
}
