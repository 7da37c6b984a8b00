/*
 * Chooses which comment and designator font properties a placeable component shows. CommentFont
 * and DesignatorFont are shown outside primitive-defaults mode, and DesignatorFontStyle and
 * CommentFontStyle are shown inside it. GetPropertyVisible answers for each name,
 * UpdateDependentProperties refreshes the four when IsPrimitiveDefaults changes, and
 * SetInitialState applies that once.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SD.Views.Behaviors
{
    public class SdPlaceableComponentBehavior : BaseBehavior
    {
        public SdPlaceableComponentBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }
        
        public override bool GetPropertyVisible(string propertyName)
        {
            // Unlisted property names stay visible.
            bool isVisible = true;
            switch (propertyName)
            {
                case nameof(PowertrainComponentViewModelBase.CommentFont):
                case nameof(PowertrainComponentViewModelBase.DesignatorFont):
                { 
                    isVisible &= !IsInPrimitiveDefaults(); 
                    break;
                }
                case nameof(PowertrainComponentViewModelBase.DesignatorFontStyle):
                // nameof yields only the member name "CommentFontStyle", so this case matches that
                // name whichever view model class actually declares it.
                case nameof(SdParametrizedViewModel.CommentFontStyle):
                {
                    isVisible &= IsInPrimitiveDefaults();
                    break;
                }
            }
            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // Only an IsPrimitiveDefaults change affects these four properties; other names are
            // ignored.
            if (propertyName == nameof(BaseViewModel.IsPrimitiveDefaults))
            {
                UpdatePropertyVisible(nameof(PowertrainComponentViewModelBase.DesignatorFont));
                UpdatePropertyVisible(nameof(PowertrainComponentViewModelBase.DesignatorFontStyle));
                UpdatePropertyVisible(nameof(PowertrainComponentViewModelBase.CommentFont));
                UpdatePropertyVisible(nameof(SdParametrizedViewModel.CommentFontStyle));
            }
        }
        
        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(BaseViewModel.IsPrimitiveDefaults));
        }

        private bool IsInPrimitiveDefaults()
        {
            // The check is against SdParametrizedViewModel, so a view model not derived from it
            // always counts as outside primitive defaults.
            return ViewModel is SdParametrizedViewModel viewModel && viewModel.IsPrimitiveDefaults;
        }
    }
}
