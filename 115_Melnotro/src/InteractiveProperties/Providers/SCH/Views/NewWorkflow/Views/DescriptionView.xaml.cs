namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Description row of the schematic properties panel; its view model is DescriptionViewModel.
    /// </summary>
    public partial class DescriptionView
    {
        public DescriptionView()
        {
            InitializeComponent();
        }
    }
}
