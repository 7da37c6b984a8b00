/*
 * Extends the shared properties data contract with one read-only member that gives implementers
 * access to a shared selection filter view model.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels.SelectionFilter;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow;

public interface IPropertiesSharedDataEx : IPropertiesSharedData
{
    SelectionFilterSharedViewModel SelectionFilterSharedViewModel { get; }
}
