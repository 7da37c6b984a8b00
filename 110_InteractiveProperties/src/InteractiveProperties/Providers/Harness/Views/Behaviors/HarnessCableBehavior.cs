/*
 * Makes a cable's Designator and Comment read-only while their lock flags are set, leaving all
 * other properties enabled. A lock change refreshes only the field it guards, and SetInitialState
 * refreshes both so the grid matches the stored flags when it is first shown.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessCableBehavior : BaseBehavior
    {
        #region Internal Implementation

        public HarnessCableBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Names other than Designator and Comment fall to the default case and are always enabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case PropertyKeys._Designator:
                    return !GetPropertyValue<bool>(PropertyKeys.DesignatorLocked);
                case PropertyKeys._Comment:
                    return !GetPropertyValue<bool>(PropertyKeys.CommentLocked);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Changes to properties other than the two lock flags are ignored.
        /// </summary>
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
        }
        #endregion
    }
}
