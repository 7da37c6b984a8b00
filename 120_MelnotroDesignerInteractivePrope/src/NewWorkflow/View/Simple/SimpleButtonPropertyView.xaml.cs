namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption and a button; its view model is an ISimpleButtonPropertyViewModel.
    /// </summary>
    public partial class SimpleButtonPropertyView
    {
        public SimpleButtonPropertyView()
        {
            InitializeComponent();
        }
    }
}
