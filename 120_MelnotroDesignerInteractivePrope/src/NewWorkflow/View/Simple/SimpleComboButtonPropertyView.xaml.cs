namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// A caption, a combo box and a button beside it.
    /// </summary>
    public partial class SimpleComboButtonPropertyView
    {
        public SimpleComboButtonPropertyView()
        {
            InitializeComponent();
        }
    }
}
