/*
 * Shows either the Text field or the Name field of a wire break, depending on whether the view
 * model is editing primitive defaults, and leaves every other property to the schematic base
 * rules.
 */
using Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessWireBreakBehavior : SchBaseBehavior
    {
        #region Internal Implementation

        public HarnessWireBreakBehavior(Melnotro.Designer.InteractiveProperties.Views.BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                // Text and Name are opposites: with IsPrimitiveDefaults true only Text shows, and
                // with false only Name shows.
                case DataModel.Constants.PropertyKeys.Text:
                    return IsPrimitiveDefaults();
                case DataModel.Constants.PropertyKeys.Name:
                    return !IsPrimitiveDefaults();
                default:
                    return base.GetPropertyVisible(propertyName);
            }
        }

        public override void SetInitialState()
        {
            this.UpdatePropertyVisible(DataModel.Constants.PropertyKeys.Text);
            base.SetInitialState();
        }

        /// <summary>
        /// Any view model other than a SchHarnessWireBreakViewModel gives false, which hides Text
        /// and shows Name.
        /// </summary>
        private bool IsPrimitiveDefaults()
        {
            return (ViewModel as SchHarnessWireBreakViewModel)?.IsPrimitiveDefaults ?? false;
        }

        #endregion
    }
}
