/*
 * Works out visibility for three VariantsViewModel flags, where the variant flag is hidden
 * whenever the component flag is set. GetPropertyVisible reads the flags through type-checked
 * helpers. UpdateDependentProperties passes changes on to UpdatePropertyVisible, and
 * SetInitialState sends each flag through that path once.
 */
using Melnotro.Designer.InteractiveProperties.Providers.VM.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.VM.Views.Behaviors {
    public class VariantsBehavior : BaseBehavior {
        public VariantsBehavior(BaseViewModel viewModel) : base(viewModel) { }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(VariantsViewModel.IsVariantComponentAvailable):
                    return IsVariantComponentAvailable();
                case nameof(VariantsViewModel.IsVariantAvailable):
                    // Component availability wins. If IsVariantAvailable and IsComponentAvailable
                    // are both true, the result is false. If only IsVariantAvailable is true, the
                    // result is true.
                    return IsVariantAvailable() && !IsComponentAvailable();
                case nameof(VariantsViewModel.IsComponentAvailable):
                    return IsComponentAvailable();
                default:
                    return true;
            }
        }

        private bool IsVariantComponentAvailable()
        {
            return ViewModel is VariantsViewModel vm && vm.IsVariantComponentAvailable;
        }

        private bool IsVariantAvailable()
        {
            return ViewModel is VariantsViewModel vm && vm.IsVariantAvailable;
        }

        private bool IsComponentAvailable()
        {
            // Each helper gives false when the view model is another type, which also hides the
            // matching entry.
            return ViewModel is VariantsViewModel vm && vm.IsComponentAvailable;
        }

        public override void UpdateDependentProperties(string propertyName) {
            switch (propertyName)
            {
                case nameof(VariantsViewModel.IsVariantComponentAvailable):
                    UpdatePropertyVisible(nameof(VariantsViewModel.IsVariantComponentAvailable));
                    break;
                case nameof(VariantsViewModel.IsVariantAvailable):
                    UpdatePropertyVisible(nameof(VariantsViewModel.IsVariantAvailable));
                    break;
                case nameof(VariantsViewModel.IsComponentAvailable):
                    UpdatePropertyVisible(nameof(VariantsViewModel.IsComponentAvailable));
                    // The visibility of IsVariantAvailable depends on IsComponentAvailable, so a
                    // change to the component flag must also refresh the variant entry, or that
                    // entry would keep an outdated value.
                    UpdatePropertyVisible(nameof(VariantsViewModel.IsVariantAvailable));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The IsComponentAvailable call already refreshes the variant entry, so the last call
        /// repeats that refresh.
        /// </summary>
        public override void SetInitialState() {
            UpdateDependentProperties(nameof(VariantsViewModel.IsVariantComponentAvailable));
            UpdateDependentProperties(nameof(VariantsViewModel.IsComponentAvailable));
            UpdateDependentProperties(nameof(VariantsViewModel.IsVariantAvailable));
        }
    }
}
