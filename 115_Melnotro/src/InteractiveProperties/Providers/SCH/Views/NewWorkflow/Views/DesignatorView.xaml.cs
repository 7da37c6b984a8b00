namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Designator row of the schematic properties panel; its view model is DesignatorViewModel.
    /// </summary>
    public partial class DesignatorView
    {
        public DesignatorView()
        {
            InitializeComponent();
        }
    }
}
