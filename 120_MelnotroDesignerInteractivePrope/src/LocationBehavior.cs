/*
 * A behaviour that ties the enabled state of X, Y and Rotation to Locked. GetPropertyEnabled first
 * asks the base class, then disables the three location properties while Locked is true. A change
 * to Locked, and the initial state, re-evaluate all three.
 */
namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// A locked object keeps its place: Locked disables X, Y and Rotation together.
    /// </summary>
    public class LocationBehavior : BaseBehavior
    {
        public const string XPropertyName = "X";
        public const string YPropertyName = "Y";
        public const string RotationPropertyName = "Rotation";
        public const string LockedPropertyName = "Locked";

        public LocationBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // The base class can disable any property; this override only adds restrictions and
            // never enables what the base disabled.
            if (!base.GetPropertyEnabled(propertyName))
            {
                return false;
            }

            if (propertyName == XPropertyName || propertyName == YPropertyName || propertyName == RotationPropertyName)
            {
                // Without a Locked property, or with an undefined one, the location stays editable.
                return !(ViewModel.GetPropertyByName(LockedPropertyName)?.Value is true);
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // Changes to X, Y or Rotation themselves affect nothing here.
            if (propertyName == LockedPropertyName)
            {
                UpdatePropertyEnabled(XPropertyName);
                UpdatePropertyEnabled(YPropertyName);
                UpdatePropertyEnabled(RotationPropertyName);
            }
        }

        public override void SetInitialState()
        {
            // Runs once, so a view model that opens already locked starts with its location
            // disabled.
            UpdateDependentProperties(LockedPropertyName);
        }
    }
}
