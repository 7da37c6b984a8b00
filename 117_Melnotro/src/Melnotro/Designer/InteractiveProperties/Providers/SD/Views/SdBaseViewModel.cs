/*
 * Base for the SD view models. It sets the data object type to BaseDataObject, rejects wrapping
 * any non-null external object, and gives subclasses a typed reader for wrapper collections stored
 * as data-object properties.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    public abstract class SdBaseViewModel : StrictlyTypedViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(BaseDataObject);

        public override BaseWrapper WrapExternalObject(object externalObject, BaseWrapperType wrapperType)
        {
            if (externalObject == null)
            {
                return null;
            }

            // Null returns null, but any real external object throws UnexpectedCaseException.
            throw new UnexpectedCaseException();
        }

        protected ViewModelWrapperCollection<T> GetWrapperCollection<T>(string propertyName) where T : INotifyObject
        {
            // This is a direct cast, so a stored value of any other type throws
            // InvalidCastException.
            return (ViewModelWrapperCollection<T>)GetDataObjectPropertyValue(propertyName);
        }
    }
}
