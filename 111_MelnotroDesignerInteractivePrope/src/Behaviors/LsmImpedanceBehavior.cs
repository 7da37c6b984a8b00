/*
 * Shows the transmission line selection field only while a line is both selected and enabled, and
 * refreshes that field whenever either flag changes.
 */
using Melnotro.Designer.InteractiveProperties.Views;
namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors
{
    public class LsmImpedanceBehavior : BaseBehavior<Lsm2ImpedanceViewModel>
    {
        public LsmImpedanceBehavior(BaseViewModel viewModel) : base(viewModel)
        {

        }

        public override bool GetPropertyVisible(string propertyName)
        {
            if (propertyName == "IsTransmissionLineSelected")
            {
                // For example, selected true but enabled false hides the field; every other name
                // stays visible.
                return ViewModel.IsTransmissionLineSelected && ViewModel.IsTransmissionLineEnabled;
            }
            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == "IsTransmissionLineSelected" || propertyName == "IsTransmissionLineEnabled")
            {
                UpdatePropertyVisible(nameof(Lsm2ImpedanceViewModel.IsTransmissionLineSelected));
            }
        }

        public override void SetInitialState()
        {
            // The field is refreshed once directly and once more through the dependency mapping,
            // which targets the same field.
            UpdatePropertyVisible(nameof(Lsm2ImpedanceViewModel.IsTransmissionLineSelected));
            UpdateDependentProperties(nameof(Lsm2ImpedanceViewModel.IsTransmissionLineSelected));
        }
    }
}
