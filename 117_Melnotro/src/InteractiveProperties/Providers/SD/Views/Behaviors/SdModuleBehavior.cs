/*
 * Swaps which font properties of a module view model are shown, depending on primitive-defaults
 * mode. Outside that mode CommentFont and DesignatorFont are shown; inside it ModuleTitleFontStyle
 * and DesignatorFontStyle are shown instead. GetPropertyVisible decides for each name.
 * UpdateDependentProperties refreshes the four names when IsPrimitiveDefaults changes, and
 * SetInitialState runs that refresh once.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SD.Views.Behaviors
{
    public class SdModuleBehavior : BaseBehavior
    {
        public SdModuleBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }
        
        public override bool GetPropertyVisible(string propertyName)
        {
            // Names not listed in the switch keep this default and stay visible.
            bool isVisible = true;
            switch (propertyName)
            {
                case nameof(SdModuleViewModel.CommentFont):
                case nameof(SdModuleViewModel.DesignatorFont):

                    isVisible &= !IsInPrimitiveDefaults();
                    break;
                
                case nameof(SdModuleViewModel.ModuleTitleFontStyle):
                case nameof(SdModuleViewModel.DesignatorFontStyle):

                    isVisible &= IsInPrimitiveDefaults();
                    break;
            }
            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // Any other property name triggers no refresh.
            if (propertyName == nameof(BaseViewModel.IsPrimitiveDefaults))
            {
                UpdatePropertyVisible(nameof(SdModuleViewModel.DesignatorFont));
                UpdatePropertyVisible(nameof(SdModuleViewModel.DesignatorFontStyle));
                UpdatePropertyVisible(nameof(SdModuleViewModel.CommentFont));
                UpdatePropertyVisible(nameof(SdModuleViewModel.ModuleTitleFontStyle));
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(BaseViewModel.IsPrimitiveDefaults));
        }

        private bool IsInPrimitiveDefaults()
        {
            // A view model that is not an SdParametrizedViewModel counts as not in primitive
            // defaults, so it gets the font properties rather than the style properties.
            return ViewModel is SdParametrizedViewModel viewModel && viewModel.IsPrimitiveDefaults;
        }
    }
}
