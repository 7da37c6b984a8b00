/*
 * Routes data-object creation and change handling to the manager's property providers, trying them
 * in the order Providers yields them. Creation asks each provider in turn and takes the first
 * non-null data object, initializing it when it derives from BaseDataObject. Applying or
 * cancelling changes goes to the first provider that recognizes the original object. View settings
 * go instead to every provider that also implements IPropertyProviderEx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    class DataObjectFactory : IDataObjectFactory, IDialogDataObjectFactoryEx
    {
        private readonly IPropertyProviderManager propertyProviderManager;

        public DataObjectFactory( IPropertyProviderManager propertyProviderManager)
        {
            this.propertyProviderManager = propertyProviderManager;
        }

        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            throw new NotImplementedException();
        }

        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            foreach (var pd in this.propertyProviderManager.Providers)
            {
                var dataObject = pd.CreateDataObjectFromExternalObject(externalObject);
                // The first provider to return non-null wins, so provider order decides which
                // provider owns an object; if none returns one, the result is null.
                if (dataObject != null)
                {
                    (dataObject as BaseDataObject)?.Initialize();
                    return dataObject;
                }
            }

            return null;
        }

        public IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
        {
            foreach (var propertyProvider in this.propertyProviderManager.Providers)
            {
                var copyOfDataObject = propertyProvider.CreateDataObjectFromCopyOfExternalObject(externalObject);
                if (copyOfDataObject != null)
                {
                    (copyOfDataObject as BaseDataObject)?.Initialize();
                    return copyOfDataObject;
                }
            }

            return null;
        }

        public void ApplyChangesFromDataObject(object originalObject, object newObject, System.Action action = null)
        {
            foreach (IPropertyProvider propertyProvider in this.propertyProviderManager.Providers)
            {
                // If no provider recognizes originalObject, nothing is applied and action is not
                // passed on.
                if (propertyProvider.IsPrimitiveRecognized(originalObject))
                {
                    propertyProvider.ApplyChangesFromDataObject(originalObject, newObject, action);
                    return;
                }
            }
        }

        public void CancelChangesFromDataObject(object originalObject, object newObject, System.Action action = null)
        {
            foreach (IPropertyProvider propertyProvider in this.propertyProviderManager.Providers)
            {
                // The provider is chosen the same way as in ApplyChangesFromDataObject, so while
                // recognition does not change, one provider both applies and cancels an object's
                // changes.
                if (propertyProvider.IsPrimitiveRecognized(originalObject))
                {
                    propertyProvider.CancelChangesFromDataObject(originalObject, newObject, action);
                    return;
                }
            }
        }

        public void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings)
        {
            // OfType skips providers without the extended interface. The same dictionary instance
            // goes to each matching provider in turn, so a later provider sees any changes an
            // earlier one made to it.
            var providers = this.propertyProviderManager.Providers.OfType<IPropertyProviderEx>();
            foreach (var provider in providers)
            {
                provider.SetSettingsToDataObject(dataObject, viewSettings);
            }
        }
    }
}
