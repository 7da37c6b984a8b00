/*
 * Makes a label's Designator and Comment read-only while their lock flags are set, with all other
 * properties enabled. GetPropertyEnabled computes the rule, a lock flag change refreshes the one
 * field it guards, and SetInitialState refreshes both fields so the first display agrees with the
 * stored flags.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    /// <summary>
    /// Harness Layout Label Dynamic Cueing.
    /// </summary>
    public class HarnessLayoutLabelBehavior : BaseBehavior
    {
        public HarnessLayoutLabelBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        #region BaseBehavior Overloads

        /// <summary>
        /// Example: with CommentLocked true and DesignatorLocked false, Comment is disabled and
        /// Designator stays editable.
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
        /// Only the lock flags have entries; other changes need no refresh here.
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

        #endregion BaseBehavior Overloads
    }
}
