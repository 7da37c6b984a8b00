using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow
{
    /// <summary>
    /// What the schematic property rows of one document kind share: how the panel was opened and
    /// whether the selected primitives are locked.
    /// </summary>
    public class SchPropertiesSharedData : IPropertiesSharedData
    {
        public SchPropertiesSharedData(string documentKind)
        {
            DocumentKind = documentKind;
        }

        public string DocumentKind { get; }

        public PropertiesPanelDisplayMode DisplayMode { get; set; }

        public bool IsLockPrimitive { get; set; }

        public event Action UpdatePropertiesRequested;

        public void InvokeUpdateProperties() => UpdatePropertiesRequested?.Invoke();
    }
}
