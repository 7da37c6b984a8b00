/*
 * Base for the schematic property-panel behaviours. A property is enabled only if the base
 * behaviour allows it. For objects flagged as schematic block objects, it must also be listed
 * under the view model's type name in Constants.EditablePropertiesOfReadonlyObjects.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public abstract class SchBaseBehavior : BaseBehavior
    {
        protected SchBaseBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            if (!base.GetPropertyEnabled(propertyName))
            {
                return false;
            }

            if (!IsSchematicBlockObject)
            {
                return true;
            }
            
            // A view model type with no entry in that table leaves every property of a block
            // object disabled.
            return Constants.EditablePropertiesOfReadonlyObjects.TryGetValue(ViewModel.GetType().Name, out List<string> props)
                   && props.Contains(propertyName);
        }

        protected bool IsSchematicBlockObject => GetPropertyValue<bool>("IsSchematicBlockObject");
    }
}
