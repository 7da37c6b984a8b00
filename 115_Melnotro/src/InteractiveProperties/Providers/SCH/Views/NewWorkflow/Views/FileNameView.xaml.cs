namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views
{
    /// <summary>
    /// The FileName row of the schematic properties panel; its view model is FileNameViewModel.
    /// </summary>
    public partial class FileNameView
    {
        public FileNameView()
        {
            InitializeComponent();
        }
    }
}
