/*
 * Swaps the CurrentLayer row for the RestrictedOnLayer row during line routing according to the
 * PlacingKeepOuts value. One keepout rule feeds both the visible and the enabled state, and it is
 * combined with the base result, so the base can still hide or disable either row. Each of the two
 * rows is refreshed when its own value changes and once at initial state.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLineRoutingInteractiveProcessBehavior : BaseBehavior<PcbLineRoutingInteractiveProcessViewModel>
    {
        public PcbLineRoutingInteractiveProcessBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// The &amp;&amp; skips the base call whenever the keepout rule already returns false.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            bool isKeepoutRelativePropertyEnabled = GetKeepoutRelativePropertyEnabled(propertyName);
            return isKeepoutRelativePropertyEnabled && base.GetPropertyEnabled(propertyName);
        }

        /// <summary>
        /// Uses the same keepout rule as GetPropertyEnabled, so each of the two rows is either both
        /// visible and enabled or neither.
        /// </summary>
        public override bool GetPropertyVisible(string propertyName)
        {
            bool isKeepoutRelativePropertyEnabled = GetKeepoutRelativePropertyEnabled(propertyName);
            return isKeepoutRelativePropertyEnabled && base.GetPropertyVisible(propertyName);
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch(propertyName)
            {
                // A change to either row refreshes only that row, both its enabled and its visible
                // state.
                case nameof(PcbLineRoutingInteractiveProcessViewModel.CurrentLayer):
                    UpdatePropertyEnabled(nameof(PcbLineRoutingInteractiveProcessViewModel.CurrentLayer));
                    UpdatePropertyVisible(nameof(PcbLineRoutingInteractiveProcessViewModel.CurrentLayer));
                    break;
                case nameof(PcbLineRoutingInteractiveProcessViewModel.RestrictedOnLayer):
                    UpdatePropertyEnabled(nameof(PcbLineRoutingInteractiveProcessViewModel.RestrictedOnLayer));
                    UpdatePropertyVisible(nameof(PcbLineRoutingInteractiveProcessViewModel.RestrictedOnLayer));
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(PcbLineRoutingInteractiveProcessViewModel.CurrentLayer));
            UpdateDependentProperties(nameof(PcbLineRoutingInteractiveProcessViewModel.RestrictedOnLayer));
        }

        /// <summary>
        /// Returns false when the view model is null or has no PlacingKeepOuts property. In that
        /// case CurrentLayer stays available and RestrictedOnLayer is withheld.
        /// </summary>
        private bool GetIsKeepout()
        {
            IViewModelProperty prop = ViewModel?.GetPropertyByName("PlacingKeepOuts");
            if (prop != null)
            {
                return (bool)prop.Value;
            }

            return false;
        }

        /// <summary>
        /// Public, returning true for any property other than the two layer rows. Example: with
        /// PlacingKeepOuts true, CurrentLayer gets false and RestrictedOnLayer gets true.
        /// </summary>
        public bool GetKeepoutRelativePropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbLineRoutingInteractiveProcessViewModel.CurrentLayer):
                    return !GetIsKeepout();
                case nameof(PcbLineRoutingInteractiveProcessViewModel.RestrictedOnLayer):
                    return GetIsKeepout();
                default:
                    return true;
            }
        }
    }
}
