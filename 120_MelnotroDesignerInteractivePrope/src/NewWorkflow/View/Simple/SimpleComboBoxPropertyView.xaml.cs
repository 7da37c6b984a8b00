namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and a combo box; its view model is an ISimpleComboBoxPropertyViewModel.
    /// </summary>
    public partial class SimpleComboBoxPropertyView
    {
        public SimpleComboBoxPropertyView()
        {
            InitializeComponent();
        }
    }
}
