namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// One entry of a simple combo box row: the text the list shows.
    /// </summary>
    public interface ISimpleComboBoxItemPropertyViewModel
    {
        string Name { get; }
    }
}
