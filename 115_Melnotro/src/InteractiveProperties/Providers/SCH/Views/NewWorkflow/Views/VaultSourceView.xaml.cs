namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The VaultSource row of the schematic properties panel; its view model is VaultSourceViewModel.
    /// </summary>
    public partial class VaultSourceView
    {
        public VaultSourceView()
        {
            InitializeComponent();
        }
    }
}
