namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Data that the property view models of one document kind share; each provider extends it.
    /// </summary>
    public interface IPropertiesSharedData
    {
    }
}
