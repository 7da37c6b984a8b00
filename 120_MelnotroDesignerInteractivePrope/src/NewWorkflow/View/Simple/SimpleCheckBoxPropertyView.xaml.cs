namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and a check box; its view model is an ISimpleCheckBoxPropertyViewModel.
    /// </summary>
    public partial class SimpleCheckBoxPropertyView
    {
        public SimpleCheckBoxPropertyView()
        {
            InitializeComponent();
        }
    }
}
