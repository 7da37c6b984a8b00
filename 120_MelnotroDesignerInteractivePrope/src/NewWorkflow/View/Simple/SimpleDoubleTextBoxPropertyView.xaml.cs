namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and two text boxes; its view model is an ISimpleDoubleTextBoxPropertyViewModel.
    /// </summary>
    public partial class SimpleDoubleTextBoxPropertyView
    {
        public SimpleDoubleTextBoxPropertyView()
        {
            InitializeComponent();
        }
    }
}
