/*
 * Switches the routing panel between single-via fields (ViaTemplate, HoleSize, ViaDiameter) and
 * stacked-via fields (StackedHoleSize, StackedViaSize, StackedViaTemplate) according to
 * IsViaStackAvailable. The stacked fields are enabled only while CurrentViaRoutingDataInfo is
 * non-null, and StackedViaTemplate also needs UseViaTemplates to be true.
 * UpdateDependentProperties maps each of these three source properties to the fields whose state
 * it affects. SetInitialState runs all three mappings once so the panel starts consistent.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    public class PcbRoutingInteractiveProcessViaTypesBehavior : BaseBehavior<BasePcbRoutingInteractiveProcessViewModel>
    {
        public PcbRoutingInteractiveProcessViaTypesBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Any property not named in the switch is always enabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate):
                    {
                        var useViaTemplatesProperty = ViewModel.GetPropertyByName(nameof(PcbRoutingInteractiveProcessViewModel.UseViaTemplates));

                        // Requires the UseViaTemplates property to be registered with a bool
                        // Value. When the Value is false, control breaks out of the switch to the
                        // final return false.
                        if ((bool)useViaTemplatesProperty!.Value)
                        {
                            return ViewModel.CurrentViaRoutingDataInfo != null;
                        }

                        break;
                    }
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedHoleSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedViaSize):
                    return ViewModel.CurrentViaRoutingDataInfo != null;
                default:
                    return true;
            }

            // Reached only from the StackedViaTemplate case when UseViaTemplates is false. In that
            // case the template stays disabled even if CurrentViaRoutingDataInfo is set.
            return false;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbRoutingInteractiveProcessViewModel.ViaTemplate):
                case nameof(PcbRoutingInteractiveProcessViewModel.HoleSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.ViaDiameter):
                    // The two groups are complementary. With IsViaStackAvailable true, the three
                    // stacked fields show and these three hide, and the reverse when it is false.
                    return !ViewModel.IsViaStackAvailable;

                case nameof(PcbRoutingInteractiveProcessViewModel.StackedHoleSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedViaSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate):
                    return ViewModel.IsViaStackAvailable;
            }

            // Properties outside both groups fall back to the base visibility rule.
            return base.GetPropertyVisible(propertyName);
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // A flip of IsViaStackAvailable swaps which group is visible, so all six fields
                // are refreshed.
                case nameof(PcbRoutingInteractiveProcessViewModel.IsViaStackAvailable):
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.ViaTemplate));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.HoleSize));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.ViaDiameter));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.StackedHoleSize));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaSize));
                    break;
                case nameof(PcbRoutingInteractiveProcessViewModel.UseViaTemplates):
                    UpdatePropertyEnabled(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate));
                    break;
                // StackedViaTemplate depends on both UseViaTemplates and
                // CurrentViaRoutingDataInfo. That is why it is refreshed under both cases.
                case nameof(PcbRoutingInteractiveProcessViewModel.CurrentViaRoutingDataInfo):
                    UpdatePropertyEnabled(nameof(PcbRoutingInteractiveProcessViewModel.StackedHoleSize));
                    UpdatePropertyEnabled(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate));
                    UpdatePropertyEnabled(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaSize));
                    break;
            }
        }

        public override void SetInitialState()
        {
            // The three calls together refresh every field this behavior controls, for both
            // enabled state and visibility.
            UpdateDependentProperties(nameof(PcbRoutingInteractiveProcessViewModel.CurrentViaRoutingDataInfo));
            UpdateDependentProperties(nameof(PcbRoutingInteractiveProcessViewModel.IsViaStackAvailable));
            UpdateDependentProperties(nameof(PcbRoutingInteractiveProcessViewModel.UseViaTemplates));
        }
    }
}
