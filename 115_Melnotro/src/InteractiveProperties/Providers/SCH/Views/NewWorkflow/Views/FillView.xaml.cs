namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Fill row of the schematic properties panel; its view model is FillViewModel.
    /// </summary>
    public partial class FillView
    {
        public FillView()
        {
            InitializeComponent();
        }
    }
}
