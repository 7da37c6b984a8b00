/*
 * Decides which interactive routing options are visible. Quick routing hides MinimumArcSize,
 * MiterSize, ShowLengthGauge and PadEntryStability. Outside quick routing, MinimumArcSize is shown
 * only while follow mode is on or the corner style is Rounded45. RestrictTo9045 is always hidden,
 * and every other property is visible. UpdateDependentProperties maps corner style, follow mode
 * and quick routing changes to the options they affect.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views;


using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    public class PcbRoutingInteractiveProcessViewModelBehavior : BaseBehavior<PcbRoutingInteractiveProcessViewModel>
    {
        public PcbRoutingInteractiveProcessViewModelBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbRoutingInteractiveProcessViewModel.MinimumArcSize):
                    var isQuickRouting = ViewModel.GetPropertyByName(nameof(PcbRoutingInteractiveProcessViewModel.IsQuickRouting));
                    // IsQuickRouting is checked first, so it overrides the other two inputs. For
                    // example, quick routing on with follow mode on still hides MinimumArcSize.
                    if ((bool)isQuickRouting!.Value)
                    {
                        return false;
                    }
                    // When quick routing is off, the FollowMode property must be registered with a
                    // bool Value and PcbRoutingCornerStyle with a PcbRoutingCornerStyle Value.
                    var isFollowModeActive = (bool)ViewModel.GetPropertyByName(nameof(PcbRoutingInteractiveProcessViewModel.FollowMode)).Value;
                    // Example: follow mode off with Rounded45 shows MinimumArcSize, while follow
                    // mode off with any other corner style hides it.
                    var isRoundedRouting = (PcbRoutingCornerStyle)ViewModel.GetPropertyByName(nameof(PcbRoutingInteractiveProcessViewModel.PcbRoutingCornerStyle)).Value == PcbRoutingCornerStyle.Rounded45;
                    return isFollowModeActive || isRoundedRouting;
                case nameof(PcbRoutingInteractiveProcessViewModel.RestrictTo9045):
                    return false;
                case nameof(PcbRoutingInteractiveProcessViewModel.MiterSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.ShowLengthGauge):
                case nameof(PcbRoutingInteractiveProcessViewModel.PadEntryStability):
                    // This reuses the variable declared in the MinimumArcSize case, because all
                    // sections of a switch share one scope.
                    isQuickRouting = ViewModel.GetPropertyByName(nameof(PcbRoutingInteractiveProcessViewModel.IsQuickRouting));
                    return !(bool)isQuickRouting!.Value;
                default:
                    return true;
            }
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbRoutingInteractiveProcessViewModel.PcbRoutingCornerStyle):
                case nameof(PcbRoutingInteractiveProcessViewModel.FollowMode):
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.MinimumArcSize));
                    break;
                case nameof(PcbRoutingInteractiveProcessViewModel.RestrictTo9045):
                    // RestrictTo9045 refreshes its own visibility, which always evaluates to
                    // hidden.
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.RestrictTo9045));
                    break;
                // MinimumArcSize is included here because quick routing overrides its corner-style
                // and follow-mode rule.
                case nameof(PcbRoutingInteractiveProcessViewModel.IsQuickRouting):
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.MiterSize));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.MinimumArcSize));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.ShowLengthGauge));
                    UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.PadEntryStability));
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(PcbRoutingInteractiveProcessViewModel.RestrictTo9045));
            // Corner style and follow mode are not replayed here. The IsQuickRouting case still
            // refreshes MinimumArcSize, so its initial visibility is computed anyway.
            UpdateDependentProperties(nameof(PcbRoutingInteractiveProcessViewModel.IsQuickRouting));
        }
    }
}
