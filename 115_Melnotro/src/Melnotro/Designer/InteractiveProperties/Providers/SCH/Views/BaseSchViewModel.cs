/*
 * Adapts the strictly typed property view model to schematic selections: it wraps harness-type
 * external objects, takes the measurement system from the first data object, and uses the type
 * display name as the title. When any selected object is a schematic block object, the selection
 * is treated as read-only except for the property names listed in
 * Constants.EditablePropertiesOfReadonlyObjects under the concrete view model's class name.
 * CheckViewModelEnabled applies that rule to the property list, and SetDataObjectPropertyValue
 * applies it to writes.
 */
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

using DevExpress.Mvvm.Native;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public abstract class BaseSchViewModel : StrictlyTypedViewModel
    {
        /// <summary>
        /// A null input yields null rather than a wrapper; only BaseWrapperType.SchHarnessType is
        /// handled here, and any other type ends in UnexpectedCaseException.
        /// </summary>
        public override BaseWrapper WrapExternalObject(object externalObject, BaseWrapperType wrapperType)
        {
            if (externalObject == null)
            {
                return null;
            }

            if (wrapperType == BaseWrapperType.SchHarnessType)
            {
                return new SchHarnessTypeWrapper(externalObject);
            }

            throw new UnexpectedCaseException();
        }

        [ViewGeneratorIgnore]
        public override MeasurementSystem MeasurementSystem => (DataObjects?.FirstOrDefault() as BaseSchDataObject)?.MeasurementSystem ?? MeasurementSystem.Undefined;

        [UseInViewUpdate]
        public bool IsSchematicBlockObject =>
            DataObjects?.Any(dataObject => (dataObject as BaseSchDataObject)?.IsSchematicBlockObject ?? false)
            ?? false;
        
        
        public override bool GetPropertyEnabled(string propertyName)
        {
            var enabled = base.GetPropertyEnabled(propertyName);
            if (enabled && IsSchematicBlockObject && Constants.EditablePropertiesOfReadonlyObjects.TryGetValue(GetType().Name, out var editableProperties)
                && editableProperties.Contains(propertyName))
            {
                return true;
            }

            return enabled;
        }
        
        protected override void SetDataObjectPropertyValue(string propName, object value, bool checkIsEditable)
        {
            // Writes are checked against the list keyed by the runtime class name, so each derived
            // view model has its own list; with no entry every write is dropped silently, and with
            // checkIsEditable false the check is skipped.
            if (checkIsEditable && IsSchematicBlockObject
                                && (!Constants.EditablePropertiesOfReadonlyObjects.TryGetValue(GetType().Name, out var hashset)
                                    || !hashset.Contains(propName)))
            {
                return;
            }

            base.SetDataObjectPropertyValue(propName, value, checkIsEditable);
        }

        [ViewGeneratorIgnore]
        public override string Title => DataObjectTypeDisplayName;

        protected override void CheckViewModelEnabled()
        {
            if (IsEditable && IsSchematicBlockObject)
            {

                // The whole view model is marked disabled first, then individual properties are
                // enabled or disabled by the list.
                ViewModelEnabled = false;
                if (Constants.EditablePropertiesOfReadonlyObjects.TryGetValue(GetType().Name, out var editableProperties))
                {
                    GetPropertyList().ForEach(property => property.Enabled = editableProperties.Contains(property.Name));
                }
                else
                {
                    GetPropertyList().ForEach(property => property.Enabled = false);
                }
            }
            else if (ViewModelEnabled != IsEditable)
            {
                // Skips the work when the enabled state already matches; editable selections with
                // a block object have their listed properties set each time, above.
                base.CheckViewModelEnabled();
            }
        }
    }
}
