/*
 * Controls which wire fields can be edited: Designator and Comment follow their lock flags, and
 * Net is disabled while the wire is owned by a system design. Lock flag changes refresh the
 * matching field, and SetInitialState refreshes all three.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessWireBehavior : BaseBehavior
    {
        #region Internal Implementation

        public HarnessWireBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Unlisted names are always enabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case PropertyKeys._Designator:
                    return !GetPropertyValue<bool>(PropertyKeys.DesignatorLocked);
                case PropertyKeys._Comment:
                    return !GetPropertyValue<bool>(PropertyKeys.CommentLocked);
                // Net follows IsOwnedBySystemDesign rather than a lock flag and has no entry in
                // UpdateDependentProperties, so in this class its enabled state is refreshed only
                // by SetInitialState.
                case PropertyKeys._Net:
                    return !GetPropertyValue<bool>(PropertyKeys.IsOwnedBySystemDesign);
                default:
                    return true;
            }
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case PropertyKeys._DesignatorLocked:
                    UpdatePropertyEnabled(PropertyKeys._Designator);
                    break;
                case PropertyKeys._CommentLocked:
                    UpdatePropertyEnabled(PropertyKeys._Comment);
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdatePropertyEnabled(PropertyKeys._Designator);
            UpdatePropertyEnabled(PropertyKeys._Comment);
            UpdatePropertyEnabled(PropertyKeys._Net);
        }
        #endregion
    }
}
