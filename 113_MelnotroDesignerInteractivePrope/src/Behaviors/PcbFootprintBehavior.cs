/*
 * Shows the footprint's FootprintSourceLibraryName property only when the view model's
 * IsVisibleFootprintVaultSource flag is true; every other property is visible. Changing that flag,
 * or setting up the initial state, refreshes the visibility of that one property.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.DataModel;
    using Melnotro.Designer.InteractiveProperties.Views;

    internal class PcbFootprintBehavior : BaseBehavior<PcbLibraryViewModel>
    {
        public PcbFootprintBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var result = true;
            // The base behavior's visibility is not consulted, so the flag alone decides for this
            // property.
            if (propertyName == nameof(ViewModel.FootprintSourceLibraryName))
            {
                result = ViewModel.IsVisibleFootprintVaultSource;
            }
            return result;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbLibraryViewModel.IsVisibleFootprintVaultSource):
                    UpdatePropertyVisible(nameof(PcbLibraryViewModel.FootprintSourceLibraryName));
                    break;
            }
        }

        public override void SetInitialState()
        {
            this.UpdateDependentProperties(nameof(PcbLibraryViewModel.IsVisibleFootprintVaultSource));
        }
    }
}
