/*
 * Controls visibility of interactive sliding options. KeepCoupled shows only for a view model
 * implementing ISlidingViewModel whose IsDiffPair is true. DisableTraceCenteringWhenDragging shows
 * only when PcbHelper reports trace centering as available. SetInitialState refreshes both options
 * once, and later IsDiffPair changes refresh KeepCoupled.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    public class PcbSlidingBehavior : BaseBehavior
    {
        public PcbSlidingBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbSlidingInteractiveProcessViewModel.KeepCoupled):
                    // The property pattern also yields false, and so hides KeepCoupled, when
                    // ViewModel does not implement ISlidingViewModel.
                    return ViewModel is ISlidingViewModel { IsDiffPair: true };

                case nameof(PcbSlidingInteractiveProcessViewModel.DisableTraceCenteringWhenDragging):
                    return PcbHelper.IsTraceCenteringAvailable();
                default:
                    return true;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(ISlidingViewModel.IsDiffPair));
            UpdateDependentProperties(nameof(PcbSlidingInteractiveProcessViewModel.DisableTraceCenteringWhenDragging));
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)

            {
                case nameof(ISlidingViewModel.IsDiffPair):
                    UpdatePropertyVisible(nameof(PcbSlidingInteractiveProcessViewModel.KeepCoupled));
                    break;

                // This option's visibility comes from PcbHelper rather than another property, so
                // it refreshes itself.
                case nameof(PcbSlidingInteractiveProcessViewModel.DisableTraceCenteringWhenDragging):
                    UpdatePropertyVisible(nameof(PcbSlidingInteractiveProcessViewModel.DisableTraceCenteringWhenDragging));
                    break;
            }
        }
    }
}
