/*
 * Controls which routing-process properties appear in the property view, depending on the view
 * model's FollowMode flag. GetPropertyVisible first lets the base behavior veto a property, then
 * hides a fixed set of properties while FollowMode is true. GetPropertyEnabled disables RouteMode
 * in the same state. UpdateDependentProperties answers a FollowMode change by calling
 * UpdatePropertyVisible for each of those properties and UpdatePropertyEnabled for RouteMode.
 * SetInitialState runs that same path once, so the starting state matches the flag. The routing
 * subclass adds its own visibility and refresh cases, then calls back into this class.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.Views;

    /// <summary>
    /// ViewModel is used here as the routing view model, so FollowMode is read directly rather than
    /// looked up by name. Because every case uses nameof on the same view model type, renaming a
    /// property there breaks the build instead of silently falling through to the default answer.
    /// </summary>
    public class BasePcbRoutingInteractiveProcessFollowModeBehavior : BaseBehavior<BasePcbRoutingInteractiveProcessViewModel>
    {
        public BasePcbRoutingInteractiveProcessFollowModeBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // The base answer is checked first, so a property the base behavior hides stays hidden
            // in either mode; FollowMode can only hide more properties, never reveal one.
            if (base.GetPropertyVisible(propertyName) == false)
            {
                return false;
            }

            // Every case hides its property while FollowMode is true and lets it through while
            // FollowMode is false. For example, FollowMode true makes ViaDiameter return false,
            // and FollowMode false lets it reach true. A property added here should also be added
            // to the FollowMode refresh list in UpdateDependentProperties, since that list is the
            // only place in this class that refreshes visibility when the flag changes.
            switch (propertyName)
            {
                case nameof(BasePcbRoutingInteractiveProcessViewModel.UnfollowMode): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.RoutingImage): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.LayerNum): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HoleSize): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaTransition): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaStacked): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaHoleSize): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.PickupWidth): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.CornerStyle): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaTemplate): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaDiameter): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.GlossEffort): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.PinSwapping): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.AutoNecking): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.RoutingGlossEffort): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.AutoRemoveAntennas): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.SubnetJumperLength): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.RoutingOptions): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.RestrictTo9045): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.Layer): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.PcbRoutingCornerStyle): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.NeighborGlossEffort): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.RemoveLoopsWithVias): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpToggleElbowSide): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.AutoTerminateRouting): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpSwapTargetSubnet): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.AutoRemoveLoops): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.AllowViaPushing): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.FollowMouseTrail): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpAutocompleteSegmentsToTarget): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpCycleBothTrackWidthGapSource): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpAddFanoutViaSuspend): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpAddViaNoLayerChange): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpCycleGlossingEffort): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpSwapToOppositeRoutePoint): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpEnabledSubnetSwapping): return base.ViewModel.FollowMode == false;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HelpLookAheadMode): return base.ViewModel.FollowMode == false;
            }

            // Properties not named above, FollowMode itself included, are visible in both modes
            // once the base has allowed them.
            return true;
        }

        /// <summary>
        /// Only RouteMode depends on FollowMode, and it is disabled while following. Unlike
        /// GetPropertyVisible, the base behavior is not consulted here, so every other property
        /// reports enabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(BasePcbRoutingInteractiveProcessViewModel.RouteMode): return base.ViewModel.FollowMode == false;
            }

            return true;
        }

        /// <summary>
        /// Only a FollowMode change triggers refreshes; any other property name falls through and
        /// does nothing here. The routing subclass calls this after refreshing its own four
        /// properties, so one FollowMode change refreshes both sets.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // The visible list names the same properties as the switch in GetPropertyVisible,
                // in a different order; the order does not matter because each call refreshes one
                // property. RouteMode goes through UpdatePropertyEnabled because its FollowMode
                // rule lives in GetPropertyEnabled.
                case nameof(BasePcbRoutingInteractiveProcessViewModel.FollowMode):
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.UnfollowMode));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.LayerNum));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaTransition));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaStacked));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.RoutingImage));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaHoleSize));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.PickupWidth));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.CornerStyle));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.RoutingGlossEffort));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.RoutingOptions));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.Layer));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaTemplate));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HoleSize));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaDiameter));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.PcbRoutingCornerStyle));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.RestrictTo9045));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.GlossEffort));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.NeighborGlossEffort));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.AutoTerminateRouting));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.AutoRemoveLoops));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.AutoRemoveAntennas));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.RemoveLoopsWithVias));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.AllowViaPushing));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.FollowMouseTrail));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.PinSwapping));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.AutoNecking));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.SubnetJumperLength));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpToggleElbowSide));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpAutocompleteSegmentsToTarget));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpAddFanoutViaSuspend));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpAddViaNoLayerChange));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpSwapToOppositeRoutePoint));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpEnabledSubnetSwapping));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpSwapTargetSubnet));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpCycleGlossingEffort));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpLookAheadMode));
                    this.UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.HelpCycleBothTrackWidthGapSource));
                    this.UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.RouteMode));
                    break;
            }
        }

        /// <summary>
        /// Reuses the FollowMode refresh path so the initial view agrees with the current flag. The
        /// call is virtual, so for the routing subclass it runs the subclass override and refreshes
        /// that class's extra properties as well.
        /// </summary>
        public override void SetInitialState()
        {
            this.UpdateDependentProperties(nameof(BasePcbRoutingInteractiveProcessViewModel.FollowMode));
        }
    }
}
