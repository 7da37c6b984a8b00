namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The SheetEntries row of the schematic properties panel; its view model is SheetEntriesViewModel.
    /// </summary>
    public partial class SheetEntriesView
    {
        public SheetEntriesView()
        {
            InitializeComponent();
        }
    }
}
