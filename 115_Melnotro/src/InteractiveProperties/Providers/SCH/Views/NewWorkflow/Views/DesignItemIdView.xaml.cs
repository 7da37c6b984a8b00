namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The DesignItemId row of the schematic properties panel; its view model is DesignItemIdViewModel.
    /// </summary>
    public partial class DesignItemIdView
    {
        public DesignItemIdView()
        {
            InitializeComponent();
        }
    }
}
