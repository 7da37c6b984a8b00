namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption, a text box and a button; its view model is an ISimpleTextBoxWithBtnPropertyViewModel.
    /// </summary>
    public partial class SimpleTextBoxWithBtnPropertyView
    {
        public SimpleTextBoxWithBtnPropertyView()
        {
            InitializeComponent();
        }
    }
}
