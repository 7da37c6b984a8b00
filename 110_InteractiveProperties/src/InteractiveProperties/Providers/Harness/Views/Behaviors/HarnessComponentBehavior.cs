/*
 * Shows or hides component fields depending on whether the component sits in a harness library,
 * and leaves every other name to the schematic component rules it inherits.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessComponentBehavior : SchComponentBehavior
    {
        public HarnessComponentBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                // Pins, the parameter list, DesignItemId and ComponentKind show only outside a
                // harness library, while SymbolReference shows only inside one, so one group or
                // the other is visible.
                case PropertyKeys.Pins:
                case "ParametersViewModel":
                case PropertyKeys.DesignItemId:
                case PropertyKeys.ComponentKind:
                    return !IsInHarnessLibrary();
                case PropertyKeys.SymbolReference:
                    return IsInHarnessLibrary();
                default:
                    return base.GetPropertyVisible(propertyName);
            }
        }
    }
}
