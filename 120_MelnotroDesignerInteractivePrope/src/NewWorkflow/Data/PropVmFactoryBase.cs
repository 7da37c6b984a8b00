using System;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Creates a property view model from the selection as objects of type TDataObject and the shared
    /// data of the provider's own type.
    /// </summary>
    public abstract class PropVmFactoryBase<TDataObject, TSharedData> : IPropVmFactory
        where TDataObject : class, IDataObject
        where TSharedData : class, IPropertiesSharedData
    {
        private readonly Func<TDataObject[], TSharedData, IPropertyViewModelBase> create;

        protected PropVmFactoryBase(Func<TDataObject[], TSharedData, IPropertyViewModelBase> create)
        {
            this.create = create;
        }

        public IPropertyViewModelBase Create(IDataObject[] dataObjects, IPropertiesSharedData sharedData)
        {
            return create(dataObjects.Cast<TDataObject>().ToArray(), (TSharedData)sharedData);
        }
    }
}
