/*
 * Enabled and visibility rules for a generic schematic component's property panel, on the same
 * pattern as the full component behaviour but with fewer fields. Comment is always disabled and
 * SourceLibraryName is always hidden. DesignItemId and ParametersViewModel depend on whether the
 * view model's generic parameters model reports itself available. SetInitialState primes the
 * library-dependent fields and the parameters section, and UpdateDependentProperties recomputes
 * them when their inputs change.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchGenericComponentBehavior : SchBaseBehavior
    {
        public SchGenericComponentBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Does not call the base implementation, so block-object restrictions from SchBaseBehavior
        /// are not applied here.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "DesignItemId":
                    return !ViewModel.IsPlacing;
                case "Designator":
                    return !GetPropertyValue<bool>("DesignatorLocked");
                case "Comment":
                    return false;
            }

            return true;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var isVisible = true;

            switch (propertyName)
            {
                case "X":
                case "Y":
                case "Rotation":
                    isVisible &= !IsInSchLibrary();
                    break;
                case "DesignItemId":
                    // Shown only outside a schematic library and only when generic parameters are
                    // available.
                    isVisible &= !IsInSchLibrary() && IsGenericPropertiesAvailable();
                    break;
                case "ParametersViewModel":
                    isVisible &= IsGenericPropertiesAvailable();
                    break;
                case "SourceLibraryName":
                    isVisible = false;
                    break;
            }

            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsInSchLibrary":
                    UpdatePropertyVisible("X");
                    UpdatePropertyVisible("Y");
                    UpdatePropertyVisible("Rotation");
                    UpdatePropertyVisible("DesignItemId");
                    break;
                case "DesignatorLocked":
                    UpdatePropertyEnabled("Designator");
                    break;
                // These triggers refresh the field of the same name, because its rule reads
                // view-model state rather than another property.
                case "ParametersViewModel":
                    UpdatePropertyVisible("ParametersViewModel");
                    break;
                case "Comment":
                    UpdatePropertyVisible("Comment");
                    break;
                case "SourceLibraryName":
                    UpdatePropertyVisible("SourceLibraryName");
                    break;
            }
        }

        /// <summary>
        /// Enabled states of four fields are refreshed directly; visibility comes from the
        /// IsInSchLibrary and ParametersViewModel cases.
        /// </summary>
        public override void SetInitialState()
        {
            UpdateDependentProperties("IsInSchLibrary");

            UpdatePropertyEnabled("Designator");
            UpdatePropertyEnabled("DesignItemId");
            UpdatePropertyEnabled("Comment");
            UpdatePropertyEnabled("SourceLibraryName");

            UpdateDependentProperties("ParametersViewModel");
        }

        private bool IsInSchLibrary()
        {
            return ViewModel is SchBasicContainerViewModel vm && vm.IsInSchLibrary;
        }

        private bool IsGenericPropertiesAvailable()
        {
            // Only a SchGenericComponentViewModel can report its generic parameters as available.
            return ViewModel is SchGenericComponentViewModel vm && vm.GenericParametersModel.IsAvailable;
        }
    }
}
