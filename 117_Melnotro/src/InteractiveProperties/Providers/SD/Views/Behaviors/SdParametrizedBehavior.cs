/*
 * Toggles between DesignatorFont and DesignatorFontStyle on a parametrized view model, depending
 * on IsPrimitiveDefaults. GetPropertyVisible shows DesignatorFont outside primitive-defaults mode
 * and DesignatorFontStyle inside it. UpdateDependentProperties re-evaluates both when
 * IsPrimitiveDefaults changes, and SetInitialState triggers that refresh once.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SD.Views.Behaviors
{ 
    public class SdParametrizedBehavior : BaseBehavior
    {
        public SdParametrizedBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }
        
        public override bool GetPropertyVisible(string propertyName)
        {
            // Every other property name falls through and stays visible.
            bool isVisible = true;
            switch (propertyName)
            {
                case nameof(SdParametrizedViewModel.DesignatorFont):
                {
                    isVisible &= !IsInPrimitiveDefaults();
                    break;
                }
                case nameof(SdParametrizedViewModel.DesignatorFontStyle):
                {
                    isVisible &= IsInPrimitiveDefaults();
                    break;
                }
            }
            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == nameof(BaseViewModel.IsPrimitiveDefaults))
            {
                UpdatePropertyVisible(nameof(SdParametrizedViewModel.DesignatorFont));
                UpdatePropertyVisible(nameof(SdParametrizedViewModel.DesignatorFontStyle));
            }
        }
        
        public override void SetInitialState()
        {
            // Passing IsPrimitiveDefaults reuses the change path so both properties get their
            // starting visibility.
            UpdateDependentProperties(nameof(BaseViewModel.IsPrimitiveDefaults));
        }

        private bool IsInPrimitiveDefaults()
        {
            // Any view model of another type is treated as outside primitive defaults.
            return ViewModel is SdParametrizedViewModel viewModel && viewModel.IsPrimitiveDefaults;
        }
    }
}
