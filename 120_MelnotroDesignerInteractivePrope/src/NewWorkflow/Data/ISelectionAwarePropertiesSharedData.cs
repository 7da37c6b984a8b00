using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Shared data that prepares what the rows of a selection share (such as data loaded for the
    /// selected objects) before the rows are created.
    /// </summary>
    public interface ISelectionAwarePropertiesSharedData : IPropertiesSharedData
    {
        void SetSelection(IDataObject[] selection);
    }
}
