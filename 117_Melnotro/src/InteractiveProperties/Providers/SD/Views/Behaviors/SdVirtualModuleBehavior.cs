/*
 * Switches virtual module font properties on primitive-defaults mode. CommentFont and
 * DesignatorFont show outside it, and ModuleTitleFontStyle and DesignatorFontStyle show inside it.
 * GetPropertyVisible decides per name, UpdateDependentProperties refreshes the four on an
 * IsPrimitiveDefaults change, and SetInitialState runs that refresh at start.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SD.Views.Behaviors
{
    public class SdVirtualModuleBehavior : BaseBehavior
    {
        public SdVirtualModuleBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // Unlisted names remain visible.
            bool isVisible = true;
            switch (propertyName)
            {
                case nameof(SdParametrizedViewModel.CommentFont):
                // nameof gives only the member name, so the class used to qualify each name does
                // not change which string is matched.
                case nameof(PowertrainModuleViewModelBase.DesignatorFont):

                    isVisible &= !IsInPrimitiveDefaults();
                    break;
                
                case nameof(SdVirtualModuleViewModel.ModuleTitleFontStyle):
                case nameof(PowertrainModuleViewModelBase.DesignatorFontStyle):

                    isVisible &= IsInPrimitiveDefaults();
                    break;
            }
            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // No other property name affects visibility here.
            if (propertyName == nameof(BaseViewModel.IsPrimitiveDefaults))
            {
                UpdatePropertyVisible(nameof(PowertrainModuleViewModelBase.DesignatorFont));
                UpdatePropertyVisible(nameof(PowertrainModuleViewModelBase.DesignatorFontStyle));
                UpdatePropertyVisible(nameof(SdParametrizedViewModel.CommentFont));
                UpdatePropertyVisible(nameof(SdVirtualModuleViewModel.ModuleTitleFontStyle));
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(BaseViewModel.IsPrimitiveDefaults));
        }

        private bool IsInPrimitiveDefaults()
        {
            // Unlike the module and parametrized behaviors, this checks SdVirtualModuleViewModel,
            // so only that type can be in primitive defaults here.
            return ViewModel is SdVirtualModuleViewModel viewModel && viewModel.IsPrimitiveDefaults;
        }
    }
}
