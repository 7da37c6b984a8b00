namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and a numeric box; its view model is a SimpleNumericUpDownPropertyViewModel.
    /// </summary>
    public partial class SimpleNumericUpDownPropertyView
    {
        public SimpleNumericUpDownPropertyView()
        {
            InitializeComponent();
        }
    }
}
