namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The Size row of the schematic properties panel; its view model is SizeViewModel.
    /// </summary>
    public partial class SizeView
    {
        public SizeView()
        {
            InitializeComponent();
        }
    }
}
