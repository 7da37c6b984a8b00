/*
 * Decides which bundle fields can be edited: Designator, Comment and Length are each disabled
 * while their matching lock flag is true, and every other property stays enabled.
 * GetPropertyEnabled holds the rule, UpdateDependentProperties re-runs it for a field when its
 * lock flag changes, and SetInitialState applies it to all three fields once at the start.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessBundleBehavior : BaseBehavior
    {
        #region Internal Implementation

        public HarnessBundleBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Each lock flag is read as a bool and negated, so LengthParameterLocked true makes Length
        /// disabled, and false makes it editable again.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case PropertyKeys._Designator:
                    return !GetPropertyValue<bool>(PropertyKeys.DesignatorLocked);
                case PropertyKeys._Comment:
                    return !GetPropertyValue<bool>(PropertyKeys.CommentLocked);
                case PropertyKeys._Length:
                    return !GetPropertyValue<bool>(PropertyKeys.LengthParameterLocked);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only the three lock flags trigger a refresh; a change to any other property, including
        /// the guarded fields themselves, does nothing here.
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
                case PropertyKeys._LengthParameterLocked:
                    UpdatePropertyEnabled(PropertyKeys._Length);
                    break;

            }
        }

        public override void SetInitialState()
        {
            UpdatePropertyEnabled(PropertyKeys._Designator);
            UpdatePropertyEnabled(PropertyKeys._Comment);
            UpdatePropertyEnabled(PropertyKeys._Length);
        }
        #endregion
    }
}
