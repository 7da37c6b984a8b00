/*
 * Keeps a twist's Designator editable only while DesignatorLocked is false; all other properties
 * stay enabled. Both a change to the flag and SetInitialState refresh Designator.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    /// <summary>
    /// Harness Twist Dynamic Cueing.
    /// </summary>
    public class HarnessTwistBehavior : BaseBehavior
    {
        #region Internal Implementation

        public HarnessTwistBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Short-circuit OR: for any name other than Designator the flag is never read and the
        /// result is true; for Designator the result is the negated flag.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName) =>
            (propertyName != DataModel.Constants.PropertyKeys._Designator || !GetPropertyValue<bool>(DataModel.Constants.PropertyKeys.DesignatorLocked));

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case DataModel.Constants.PropertyKeys._DesignatorLocked:
                    UpdatePropertyEnabled(DataModel.Constants.PropertyKeys._Designator);
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdatePropertyEnabled(DataModel.Constants.PropertyKeys._Designator);
        }

        #endregion
    }
}
