/*
 * Shows MinimumArcSize only while the view model's HuggingStyle value is eHugArcsOnly, and defers
 * every other visibility question to the base behavior. A HuggingStyle change, and the initial
 * state, re-evaluate MinimumArcSize.
 */
using Melnotro.Designer.InteractiveProperties.Views;

using RT_PCB;

// ReSharper disable once NamespaceStatementStyle
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    class PcbRoutingInteractiveProcessHuggingBehavior : BaseBehavior
    {
        public PcbRoutingInteractiveProcessHuggingBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            if (propertyName == nameof(PcbRoutingInteractiveProcessViewModel.MinimumArcSize))
            {
                var huggingStyleProperty = ViewModel.GetPropertyByName(nameof(PcbRoutingInteractiveProcessViewModel.HuggingStyle));
                // A missing HuggingStyle property hides MinimumArcSize. When the property exists,
                // its Value must hold a THuggingStyle for the cast to succeed.
                return huggingStyleProperty is not null && (THuggingStyle)huggingStyleProperty.Value == THuggingStyle.eHugArcsOnly;
            }

            return base.GetPropertyVisible(propertyName);
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == nameof(PcbRoutingInteractiveProcessViewModel.HuggingStyle))
            {
                UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.MinimumArcSize));
            }
        }

        public override void SetInitialState()
        {
            // The HuggingStyle change path is reused so MinimumArcSize starts with the right
            // visibility before any user edit.
            UpdateDependentProperties(nameof(PcbRoutingInteractiveProcessViewModel.HuggingStyle));
        }
    }
}
