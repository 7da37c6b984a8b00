namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and the value as text; its view model is an ISimpleTextBlockPropertyViewModel.
    /// </summary>
    public partial class SimpleTextBlockPropertyView
    {
        public SimpleTextBlockPropertyView()
        {
            InitializeComponent();
        }
    }
}
