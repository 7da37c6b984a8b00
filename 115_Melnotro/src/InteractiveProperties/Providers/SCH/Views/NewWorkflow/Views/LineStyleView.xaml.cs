namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The LineStyle row of the schematic properties panel; its view model is LineStyleViewModel.
    /// </summary>
    public partial class LineStyleView
    {
        public LineStyleView()
        {
            InitializeComponent();
        }
    }
}
