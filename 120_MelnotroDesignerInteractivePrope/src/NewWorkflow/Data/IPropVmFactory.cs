using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Creates one property view model for the selected data objects.
    /// </summary>
    public interface IPropVmFactory
    {
        IPropertyViewModelBase Create(IDataObject[] dataObjects, IPropertiesSharedData sharedData);
    }
}
