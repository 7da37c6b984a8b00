/*
 * Disables a schematic object's position and rotation fields while its Locked property is true, on
 * top of the base rules. Those three fields are refreshed whenever Locked changes and once when
 * the panel opens.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchLocationBehavior : SchBaseBehavior
    {
        #region Constants

        /// <summary>
        /// Names shared by the lock rule and its refresh list, which keeps the two in step.
        /// </summary>
        public const string XPropertyName = "X";
        public const string YPropertyName = "Y";
        public const string RotationPropertyName = "Rotation";
        public const string LockedPropertyName = "Locked";

        #endregion Constants

        public SchLocationBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // The base check runs first, so a block object's fields stay disabled even when the
            // object is not locked.
            if (!base.GetPropertyEnabled(propertyName))
            {
                return false;
            }

            if (propertyName == XPropertyName || propertyName == YPropertyName || propertyName == RotationPropertyName)
            {
                var lockedProperty = ViewModel.GetPropertyByName(LockedPropertyName);

                // An object with no Locked property keeps its position fields editable; a present
                // value is unboxed directly to bool.
                if (lockedProperty is not null)
                {
                    return !(bool)lockedProperty.Value;
                }
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == LockedPropertyName)
            {
                UpdatePropertyEnabled(XPropertyName);
                UpdatePropertyEnabled(YPropertyName);
                UpdatePropertyEnabled(RotationPropertyName);
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(LockedPropertyName);
        }
    }
}
