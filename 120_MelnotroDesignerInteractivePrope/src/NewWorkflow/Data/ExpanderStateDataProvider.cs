namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// The server registers one instance, so every panel shares the group states.
    /// </summary>
    public class ExpanderStateDataProvider : IExpanderStateDataProvider
    {
    }
}
