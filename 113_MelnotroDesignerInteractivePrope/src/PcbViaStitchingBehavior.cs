/*
 * Enables the edit-area command of a via stitching view model only while the IsConstrainArea flag
 * is true; every other property stays enabled.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbViaStitchingBehavior : BaseBehavior
    {
        public PcbViaStitchingBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbViaStitchingViewModel.EditAreaCommand):
                    var isConstrainAreaPropertyValue = ViewModel.GetPropertyByName(nameof(PcbViaStitchingViewModel.IsConstrainArea));
                    // When IsConstrainArea is missing from the view model, the command stays
                    // enabled through the final return.
                    if (isConstrainAreaPropertyValue != null)
                        return (bool)isConstrainAreaPropertyValue.Value;
                    break;
                default:
                    return true;
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // Changing IsConstrainArea re-evaluates the command's enabled state.
                // SetInitialState runs the same refresh, so the command starts in step with the
                // flag.
                case nameof(PcbViaStitchingViewModel.IsConstrainArea):
                    UpdatePropertyEnabled(nameof(PcbViaStitchingViewModel.EditAreaCommand));
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(PcbViaStitchingViewModel.IsConstrainArea));
        }
    }
}
