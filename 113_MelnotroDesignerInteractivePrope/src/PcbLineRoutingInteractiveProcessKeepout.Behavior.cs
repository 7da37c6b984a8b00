/*
 * Decides whether the five keepout-target flags for interactive line routing are shown, tying them
 * to the PlacingKeepOuts property of the view model. GetPropertyVisible shows those flags only
 * when PlacingKeepOuts exists, holds true and has a defined value, and leaves every other property
 * visible. When PlacingKeepOuts changes, UpdateDependentProperties requests a visibility refresh
 * for all five flags. SetInitialState runs that same refresh once at start.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLineRoutingInteractiveProcessKeepoutBehavior : BaseBehavior
    {
        public PcbLineRoutingInteractiveProcessKeepoutBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Determines whether the specified property is visible for viewing and editing
        /// </summary>
        public override bool GetPropertyVisible(string propertyName)
        {
            bool visible = true;

            if ( propertyName == "IsKeepoutForTrack"
              || propertyName == "IsKeepoutForVia"
              || propertyName == "IsKeepoutForThPad"
              || propertyName == "IsKeepoutForSmdPad"
              || propertyName == "IsKeepoutForCopper")
            {
                // A flag shows only when PlacingKeepOuts is both true and defined. For example, a
                // value of true that is not defined gives true && false, so all five flags stay
                // hidden.
                visible &= GetIsKeepout() && GetIsKeepoutDefined();
            }

            return visible;
        }

        private bool GetIsKeepout()
        {
            IViewModelProperty property = ViewModel.GetPropertyByName(InteractiveProcessKeepoutPropertyNames.PlacingKeepOuts);
            // A missing property yields false. Otherwise the stored value is cast straight to
            // bool, so the property must hold a bool.
            return property != null && (bool)property.Value;
        }

        private bool GetIsKeepoutDefined()
        {
            IViewModelProperty property = ViewModel.GetPropertyByName(InteractiveProcessKeepoutPropertyNames.PlacingKeepOuts);
            // Reports only whether the value is defined, not what it is. GetPropertyVisible pairs
            // it with GetIsKeepout.
            return property != null && property.ValueDefined;
        }

        /// <summary>
        /// Update the visibility of properties that are dependent on 'PlacingKeepOut' property
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            if(propertyName == InteractiveProcessKeepoutPropertyNames.PlacingKeepOuts)
            {
                UpdatePropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForTrack);
                UpdatePropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForVia);
                UpdatePropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForThPad);
                UpdatePropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForSmdPad);
                UpdatePropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForCopper);
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(InteractiveProcessKeepoutPropertyNames.PlacingKeepOuts);
        }
    }
}
