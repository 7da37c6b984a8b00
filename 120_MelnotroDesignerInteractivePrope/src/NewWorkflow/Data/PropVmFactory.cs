using System;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Creates a property view model through a delegate that takes the selection as objects of type T.
    /// </summary>
    public class PropVmFactory<T> : IPropVmFactory where T : IDataObject
    {
        private readonly Func<T[], IPropertiesSharedData, IPropertyViewModelBase> create;

        public PropVmFactory(Func<T[], IPropertiesSharedData, IPropertyViewModelBase> create)
        {
            this.create = create;
        }

        public IPropertyViewModelBase Create(IDataObject[] dataObjects, IPropertiesSharedData sharedData)
        {
            return create(dataObjects.Cast<T>().ToArray(), sharedData);
        }
    }
}
