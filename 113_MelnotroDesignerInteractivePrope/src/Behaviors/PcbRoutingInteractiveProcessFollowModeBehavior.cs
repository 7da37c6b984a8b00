/*
 * Extends the follow-mode behavior with four more properties that are hidden while FollowMode is
 * true. Visibility checks these four names first and hands every other name to the base class. A
 * FollowMode change refreshes the four before the base refreshes its own list.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.Views;

    public class PcbRoutingInteractiveProcessFollowModeBehavior : BasePcbRoutingInteractiveProcessFollowModeBehavior
    {
        public PcbRoutingInteractiveProcessFollowModeBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate):
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedHoleSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.StackedViaSize):
                case nameof(PcbRoutingInteractiveProcessViewModel.PadEntryStability):
                    // These four return without calling the base, so the base class's own
                    // visibility check, including its base veto, is not applied to them.
                    return this.ViewModel.FollowMode == false;
            }

            return base.GetPropertyVisible(propertyName);
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbRoutingInteractiveProcessViewModel.FollowMode):
                    this.UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaTemplate));
                    this.UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.StackedHoleSize));
                    this.UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.StackedViaSize));
                    this.UpdatePropertyVisible(nameof(PcbRoutingInteractiveProcessViewModel.PadEntryStability));
                    break;
            }

            // The base runs for every property name, so its FollowMode refresh and RouteMode
            // update still happen here. The inherited SetInitialState reaches this override as
            // well, so the four are set up at start.
            base.UpdateDependentProperties(propertyName);
        }
    }
}
