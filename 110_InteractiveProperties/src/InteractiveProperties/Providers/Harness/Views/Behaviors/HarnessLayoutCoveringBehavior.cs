/*
 * Drives which covering fields are shown and which can be edited. Visibility follows the brush
 * value: a solid brush shows area color and transparency and hides the brush field, and any other
 * brush does the reverse. Editability follows the Designator and Comment lock flags.
 * UpdateDependentProperties maps each change to the fields it affects, and SetInitialState runs it
 * for the visibility fields before refreshing the two lockable ones.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    /// <summary>
    /// Harness Layout Covering Dynamic Cueing.
    /// </summary>
    public class HarnessLayoutCoveringBehavior : BaseBehavior
    {
        #region Internal Implementation

        public HarnessLayoutCoveringBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Each guarded field is enabled only while its lock flag reads false; unlisted names are
        /// always enabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case DataModel.Constants.PropertyKeys._Designator:
                    return !GetPropertyValue<bool>(DataModel.Constants.PropertyKeys.DesignatorLocked);
                case DataModel.Constants.PropertyKeys._Comment:
                    return !GetPropertyValue<bool>(DataModel.Constants.PropertyKeys.CommentLocked);
                default:
                    return true;
            }
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // Looked up on every call, so the answer reflects the brush's current value.
            IViewModelProperty brushProperty = ViewModel.GetPropertyByName(DataModel.Constants.PropertyKeys._Brush);

            // With no brush property on this view model, every field is shown.
            if (brushProperty == null)
            {
                return true;
            }

            bool result = true;
            switch (propertyName)
            {
                case DataModel.Constants.PropertyKeys._AreaColor:
                case DataModel.Constants.PropertyKeys._Transparent:
                    // The unboxing cast requires Value to hold a THarnessBrush; for a solid brush,
                    // area color and transparency are visible (true), and for any other brush they
                    // are hidden.
                    result = ((THarnessBrush)brushProperty.Value) == THarnessBrush.eHarnessBrushSolid;
                    break;
                case DataModel.Constants.PropertyKeys._Brush:
                    // The brush field itself is hidden when the brush is solid and shown
                    // otherwise, the opposite of the two fields above.
                    result = ((THarnessBrush)brushProperty.Value) != THarnessBrush.eHarnessBrushSolid;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Visibility fields refresh themselves by name, and the brush, or the fill style that
        /// sets it, also refreshes the fields shown by it. Each lock flag refreshes the field it
        /// guards.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case DataModel.Constants.PropertyKeys._AreaColor:
                case DataModel.Constants.PropertyKeys._Transparent:
                    UpdatePropertyVisible(propertyName);
                    break;
                // A fill style or brush change can flip all three fields at once, so all three are
                // re-evaluated.
                case DataModel.Constants.PropertyKeys._FillStyle:
                case DataModel.Constants.PropertyKeys._Brush:
                    UpdatePropertyVisible(DataModel.Constants.PropertyKeys._AreaColor);
                    UpdatePropertyVisible(DataModel.Constants.PropertyKeys._Transparent);
                    UpdatePropertyVisible(DataModel.Constants.PropertyKeys._Brush);
                    break;
                case DataModel.Constants.PropertyKeys._DesignatorLocked:
                    UpdatePropertyEnabled(DataModel.Constants.PropertyKeys._Designator);
                    break;
                case DataModel.Constants.PropertyKeys._CommentLocked:
                    UpdatePropertyEnabled(DataModel.Constants.PropertyKeys._Comment);
                    break;
            }
        }

        public override void SetInitialState()
        {
            // Going through UpdateDependentProperties lets the brush entry refresh all three
            // visibility fields; the first two calls refresh area color and transparency on their
            // own as well.
            UpdateDependentProperties(DataModel.Constants.PropertyKeys._AreaColor);
            UpdateDependentProperties(DataModel.Constants.PropertyKeys._Transparent);
            UpdateDependentProperties(DataModel.Constants.PropertyKeys._Brush);
            UpdatePropertyEnabled(DataModel.Constants.PropertyKeys._Designator);
            UpdatePropertyEnabled(DataModel.Constants.PropertyKeys._Comment);
        }

        #endregion Internal Implementation
    }
}
