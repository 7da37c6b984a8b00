namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Data that the property view models of one document kind share; each provider extends it.
    /// </summary>
    public interface IPropertiesSharedData
    {
        Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode DisplayMode { get; }

        /// <summary>Asks the panel to read all its property rows again.</summary>
        void InvokeUpdateProperties();
    }
}
