/*
 * Gates the parameter's Name and Text fields: Name is disabled while NameIsReadOnly is true, and
 * Text while ValueIsLocked is true. UpdateDependentProperties refreshes the affected fields when
 * the flags change, and SetInitialState refreshes both once.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchParameterBehavior : SchBaseBehavior
    {
        public SchParameterBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Does not call the base implementation, so block-object restrictions are not applied to
        /// parameters.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "Name":
                    return !GetPropertyValue<bool>("NameIsReadOnly");
                case "Text":
                    return !GetPropertyValue<bool>("ValueIsLocked");
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "NameIsReadOnly":
                    UpdatePropertyEnabled("Name");
                    break;
                case "ValueIsReadOnly":
                    UpdatePropertyEnabled("Text");
                    break;
                case "ValueIsLocked":
                    UpdatePropertyEnabled("Name");
                    UpdatePropertyEnabled("Text");
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdatePropertyEnabled("Name");
            UpdatePropertyEnabled("Text");
        }
    }
}
