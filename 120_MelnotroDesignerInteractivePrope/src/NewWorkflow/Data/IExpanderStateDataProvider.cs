namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Holds the expanded or collapsed state of the panel's groups, shared by every main view.
    /// </summary>
    public interface IExpanderStateDataProvider
    {
    }
}
