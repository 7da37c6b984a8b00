/*
 * Hides DesignItemId, SourceLibraryName and IsVisibleVaultSource when the object is edited inside
 * a schematic library, and shows every other property. Each of the three refreshes its own
 * visibility when it changes. SetInitialState refreshes all three through the virtual
 * UpdateDependentProperties, so a subclass that overrides that method also receives these calls.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessLibraryObjectBehavior : BaseBehavior
    {
        public HarnessLibraryObjectBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var visible = true;

            // Starts visible and is cleared only for the three listed names, and only when
            // IsInSchLibrary is true.
            if (propertyName == PropertyKeys.DesignItemId
                || propertyName == PropertyKeys.SourceLibraryName
                || propertyName == PropertyKeys.IsVisibleVaultSource)
            {
                visible &= !IsInSchLibrary();
            }
            return visible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case PropertyKeys._DesignItemId:
                    UpdatePropertyVisible(PropertyKeys._DesignItemId);
                    break;
                case PropertyKeys._SourceLibraryName:
                    UpdatePropertyVisible(PropertyKeys._SourceLibraryName);
                    break;
                case PropertyKeys._IsVisibleVaultSource:
                    UpdatePropertyVisible(PropertyKeys._IsVisibleVaultSource);
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(PropertyKeys._DesignItemId);
            UpdateDependentProperties(PropertyKeys._SourceLibraryName);
            UpdateDependentProperties(PropertyKeys._IsVisibleVaultSource);
        }

        /// <summary>
        /// A view model that is not a SchBasicContainerViewModel, or is null, counts as outside a
        /// library, so the fields stay visible.
        /// </summary>
        protected bool IsInSchLibrary()
        {
            return (ViewModel as SchBasicContainerViewModel)?.IsInSchLibrary ?? false;
        }
    }
}
