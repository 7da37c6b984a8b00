/*
 * Locks a connection point's Designator while its DesignatorLocked flag is true; every other
 * property stays enabled. A change to the flag refreshes Designator, and SetInitialState does the
 * same once so the starting state matches the stored flag.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    internal class HarnessLayoutConnectionPointBehavior : BaseBehavior
    {
        public HarnessLayoutConnectionPointBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        #region BaseBehavior Overloads

        /// <summary>
        /// With DesignatorLocked false the designator is enabled; with it true the field is
        /// disabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case DataModel.Constants.PropertyKeys._Designator:
                    return !GetPropertyValue<bool>(DataModel.Constants.PropertyKeys.DesignatorLocked);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Any other property name is ignored.
        /// </summary>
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

        #endregion BaseBehavior Overloads
    }
}
