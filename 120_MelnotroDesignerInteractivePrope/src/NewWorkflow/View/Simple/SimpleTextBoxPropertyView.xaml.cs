namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and a text box; its view model is an ISimpleTextBoxPropertyViewModel.
    /// </summary>
    public partial class SimpleTextBoxPropertyView
    {
        public SimpleTextBoxPropertyView()
        {
            InitializeComponent();
        }
    }
}
