/*
 * Works out whether two GroupsViewModel flags are visible by reading them from the view model, and
 * passes changes to those flags on to UpdatePropertyVisible. SetInitialState sends both flags
 * through UpdateDependentProperties once, so their starting visibility is applied. All other
 * property names count as visible and are otherwise ignored.
 */
using Melnotro.Designer.InteractiveProperties.Providers.VM.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.VM.Views.Behaviors {
    internal class GroupsBehavior : BaseBehavior {
        public GroupsBehavior(BaseViewModel viewModel) : base(viewModel) { }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(GroupsViewModel.IsOptionAvailable):
                    return IsOptionAvailable();
                case nameof(GroupsViewModel.IsComponentAvailable):
                    return IsComponentAvailable();
                // Any name not listed is visible, so new properties show by default.
                default:
                    return true;
            }
        }

        private bool IsOptionAvailable()
        {
            // Gives false rather than throwing when the view model is not a GroupsViewModel.
            return ViewModel is GroupsViewModel vm && vm.IsOptionAvailable;
        }

        private bool IsComponentAvailable()
        {
            return ViewModel is GroupsViewModel vm && vm.IsComponentAvailable;
        }

        /// <summary>
        /// Each flag refreshes only its own entry, and other names do nothing.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName) {
            switch (propertyName)
            {
                case nameof(GroupsViewModel.IsOptionAvailable):
                    UpdatePropertyVisible(nameof(GroupsViewModel.IsOptionAvailable));
                    break;
                case nameof(GroupsViewModel.IsComponentAvailable):
                    UpdatePropertyVisible(nameof(GroupsViewModel.IsComponentAvailable));
                    break;
                default:
                    break;
            }
        }

        public override void SetInitialState() {
            UpdateDependentProperties(nameof(GroupsViewModel.IsOptionAvailable));
            UpdateDependentProperties(nameof(GroupsViewModel.IsComponentAvailable));
        }
    }
}
