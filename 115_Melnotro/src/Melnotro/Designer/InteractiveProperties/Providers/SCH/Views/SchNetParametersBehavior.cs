/*
 * Enables net parameter fields from their flags and the net's read-only state, and reloads the
 * NetRules field when a flag or its value changes. Each value field needs its flag on and the net
 * writable. The flags and the physical colour each have their own read-only input.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchNetParametersBehavior : SchBaseBehavior
    {
        public SchNetParametersBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "HighSpeedValue":
                    // Example: with HighSpeed true and IsReadOnly false the value is editable;
                    // HighSpeed false or IsReadOnly true disables it.
                    return GetPropertyValue<bool>("HighSpeed") && !GetPropertyValue<bool>("IsReadOnly");
                case "PowerNetValue":
                    return GetPropertyValue<bool>("PowerNet") && !GetPropertyValue<bool>("IsReadOnly");
                case "PowerNet":
                case "HighSpeed":
                    return !GetPropertyValue<bool>("IsReadOnly");
                case "PhysicalColor":
                    return !GetPropertyValue<bool>("IsPhysicalColorReadOnly");
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "HighSpeed":
                    UpdatePropertyEnabled("HighSpeedValue");
                    // NetRules is reloaded, not just re-enabled, on every change to either flag or
                    // its value.
                    ReloadPropertyValue("NetRules");
                    break;
                case "PowerNet":
                    UpdatePropertyEnabled("PowerNetValue");
                    ReloadPropertyValue("NetRules");
                    break;
                case "HighSpeedValue":
                    ReloadPropertyValue("NetRules");
                    break;
                case "PowerNetValue":
                    ReloadPropertyValue("NetRules");
                    break;
            }
        }

        public override void SetInitialState()
        {
            // The two dependency cases also reload NetRules once. The flags and the colour have no
            // trigger case, so they are refreshed directly.
            UpdateDependentProperties("HighSpeed");
            UpdateDependentProperties("PowerNet");
            UpdatePropertyEnabled("HighSpeed");
            UpdatePropertyEnabled("PowerNet");
            UpdatePropertyEnabled("PhysicalColor");
        }
    }
}
