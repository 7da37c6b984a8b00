/*
 * Disables every property of the attached view model when SystemLevelDesignViewOnly reports true,
 * and enables all of them otherwise. SetInitialState pushes this state by calling
 * UpdatePropertyEnabled with each property's name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.Extenstions;
using RT_ProductFeatureInterfaces;

namespace InteractiveProperties.Providers.SD.Views.Behaviors
{
    public class SdIsReadOnlyBehavior : BaseBehavior
    {
        private readonly ISystemFeatures systemFeatures;
        
        public SdIsReadOnlyBehavior(BaseViewModel viewModel, ISystemFeatures systemFeatures)
            : base(viewModel)
        {
            this.systemFeatures = systemFeatures;
        }
        
        public override bool GetPropertyEnabled(string propertyName)
        {
            // propertyName is ignored, so all properties always share one enabled state.
            return !systemFeatures.SystemLevelDesignViewOnly();
        }

        public override void SetInitialState()
        {
            ViewModel.ViewModelProperties.ForEach(p => UpdatePropertyEnabled(p.Name));
        }
    }
}
