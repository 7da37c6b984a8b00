/*
 * Sets enabled and visible states for simulation generic components. Designator and Comment follow
 * their lock flags, DesignItemId is disabled while placing and hidden in a schematic library or in
 * dialog mode, and placement fields X, Y and Rotation are hidden in a library. The alias maps
 * SchSimulationGenericViewModel onto SchSimulationGenericComponentViewModel, so nameof yields that
 * class's member names.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using SchSimulationGenericViewModel = Melnotro.Designer.InteractiveProperties.Providers.SCH.Views.SchSimulationGenericComponentViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchSimulationGenericBehavior : SchBaseBehavior
    {
        public SchSimulationGenericBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(SchSimulationGenericViewModel.DesignItemId):
                    return !ViewModel.IsPlacing;
                case nameof(SchSimulationGenericViewModel.Designator):
                    return !GetPropertyValue<bool>(nameof(SchSimulationGenericViewModel.DesignatorLocked));
                case nameof(SchSimulationGenericViewModel.Comment):
                    return !GetPropertyValue<bool>(nameof(SchSimulationGenericViewModel.CommentLocked));
                default:
                    return true;
            }
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var isVisible = true;

            switch (propertyName)
            {
                case nameof(SchSimulationGenericViewModel.X):
                case nameof(SchSimulationGenericViewModel.Y):
                case nameof(SchSimulationGenericViewModel.Rotation):
                    isVisible &= !IsInSchLibrary();
                    break;
                case nameof(SchSimulationGenericViewModel.DesignItemId):
                    isVisible &= !IsInSchLibrary() && !ViewModel.IsDialogMode;
                    break;
            }

            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // IsInSchLibrary feeds all four visibility rules, so each of them is refreshed.
            if (propertyName == nameof(SchSimulationGenericViewModel.IsInSchLibrary))
            {
                UpdatePropertyVisible(nameof(SchSimulationGenericViewModel.X));
                UpdatePropertyVisible(nameof(SchSimulationGenericViewModel.Y));
                UpdatePropertyVisible(nameof(SchSimulationGenericViewModel.Rotation));
                UpdatePropertyVisible(nameof(SchSimulationGenericViewModel.DesignItemId));
            }
            else if (propertyName == nameof(SchSimulationGenericViewModel.DesignatorLocked))
            {
                // The literal must equal nameof(Designator) for GetPropertyEnabled to match its
                // case label.
                UpdatePropertyEnabled("Designator");
            }
            else if (propertyName == nameof(SchSimulationGenericViewModel.CommentLocked))
            {
                UpdatePropertyEnabled("Comment");
            }
        }

        private bool IsInSchLibrary()
        {
            // Any view model that is not a SchBasicContainerViewModel counts as outside the
            // library, so X, Y and Rotation stay visible.
            return ViewModel is SchBasicContainerViewModel vm && vm.IsInSchLibrary;
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(SchSimulationGenericViewModel.IsInSchLibrary));
            // Designator, Comment and DesignItemId are enabled here directly;
            // UpdateDependentProperties reaches Designator and Comment only when a lock flag
            // changes, and has no branch for DesignItemId.
            UpdatePropertyEnabled("Designator");
            UpdatePropertyEnabled("Comment");
            UpdatePropertyEnabled(nameof(SchSimulationGenericViewModel.DesignItemId));
        }
    }
}
