/*
 * Controls the Font and FontStyle properties of a text view model. Visibility swaps between them
 * on IsPrimitiveDefaults: Font shows outside primitive defaults and FontStyle inside. Outside
 * primitive defaults, both are also disabled while UseDocumentFont is true.
 * UpdateDependentProperties refreshes visibility on IsPrimitiveDefaults changes, and refreshes
 * enabled state on changes to IsPrimitiveDefaults or UseDocumentFont. SetInitialState passes
 * IsPrimitiveDefaults so both refreshes run once.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SD.Views.Behaviors
{
    public class SdTextFontBehavior : BaseBehavior
    {
        public SdTextFontBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }
        
        public override bool GetPropertyVisible(string propertyName)
        {
            // Names other than Font and FontStyle stay visible.
            bool isVisible = true;
            switch (propertyName)
            {
                case nameof(SdTextViewModel.Font):
                { 
                    isVisible &= !IsInPrimitiveDefaults();
                    break;
                }
                case nameof(SdTextViewModel.FontStyle):
                {
                    isVisible &= IsInPrimitiveDefaults();
                    break;
                }
            }
            return isVisible;
        }
        
        public override bool GetPropertyEnabled(string propertyName)
        {
            // The base result is kept and can only be narrowed here, never turned from false to
            // true.
            var isEnabled = base.GetPropertyEnabled(propertyName);

            if (propertyName == nameof(SdTextViewModel.Font) 
                || propertyName == nameof(SdTextViewModel.FontStyle))
            {
                // Example: UseDocumentFont true and IsPrimitiveDefaults false gives Font disabled;
                // with IsPrimitiveDefaults true the base result stands regardless of
                // UseDocumentFont.
                if (ViewModel is SdTextViewModel sdTextViewModel)
                    if (!IsInPrimitiveDefaults())
                        isEnabled &= !sdTextViewModel.UseDocumentFont;
            }
            return isEnabled;
        }
        
        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == nameof(BaseViewModel.IsPrimitiveDefaults))
            {
                UpdatePropertyVisible(nameof(SdTextViewModel.Font));
                UpdatePropertyVisible(nameof(SdTextViewModel.FontStyle));
            }
            // A UseDocumentFont change refreshes only enabled state, because visibility does not
            // depend on it.
            if (propertyName == nameof(BaseViewModel.IsPrimitiveDefaults)
                || propertyName == nameof(SdTextViewModel.UseDocumentFont))
            {
                UpdatePropertyEnabled(nameof(SdTextViewModel.Font));
                UpdatePropertyEnabled(nameof(SdTextViewModel.FontStyle));
            }
        }
        
        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(BaseViewModel.IsPrimitiveDefaults));
        }

        private bool IsInPrimitiveDefaults()
        {
            // A view model that is not an SdTextViewModel counts as outside primitive defaults.
            return ViewModel is SdTextViewModel viewModel && viewModel.IsPrimitiveDefaults;
        }
    }
}
