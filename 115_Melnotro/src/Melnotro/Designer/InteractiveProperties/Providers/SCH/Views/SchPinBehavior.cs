/*
 * Enables or disables pin properties from other pin properties: the custom-position margins and
 * rotations for the designator and the name follow their customize-position flags, each custom
 * font follows its use-local-font flag, and OwnerPartId follows IsMultiPartComponent.
 * UpdateDependentProperties maps each flag change to the rows it controls, and SetInitialState
 * applies all of them once when the view is set up. Properties not listed in GetPropertyEnabled
 * are always enabled.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchPinBehavior : SchBaseBehavior
    {
        public SchPinBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(SchPinViewModel.Designator_CustomPosition_HorizontalMargin):
                case nameof(SchPinViewModel.Designator_CustomPosition_RotationRelative):
                case nameof(SchPinViewModel.Designator_CustomPosition_VerticalMargin):
                case nameof(SchPinViewModel.Designator_CustomPosition_RotationAnchor):
                    // An undefined flag value disables the four fields; when defined, they take
                    // the flag's boolean value, and if the flag property cannot be found the case
                    // breaks out and the fields stay enabled.
                    if (!IsPropertyValueDefined(nameof(SchPinViewModel.DesignatorCustomizePosition)))
                    {
                        return false;
                    }

                    var prop = ViewModel.GetPropertyByName(nameof(SchPinViewModel.DesignatorCustomizePosition));
                    if (prop != null)
                    {
                        return (bool)prop.Value;
                    }

                    break;
                case nameof(SchPinViewModel.Name_CustomPosition_HorizontalMargin):
                case nameof(SchPinViewModel.Name_CustomPosition_RotationRelative):
                case nameof(SchPinViewModel.Name_CustomPosition_VerticalMargin):
                case nameof(SchPinViewModel.Name_CustomPosition_RotationAnchor):
                    // Same rule as the designator group; the property is fetched before the
                    // defined check, which does not change the result.
                    var customizePosition = ViewModel.GetPropertyByName(nameof(SchPinViewModel.NameCustomizePosition));
                    if (!IsPropertyValueDefined(nameof(SchPinViewModel.NameCustomizePosition)))
                    {
                        return false;
                    }

                    if (customizePosition != null)
                    {
                        return (bool)customizePosition.Value;
                    }

                    break;
                case nameof(SchPinViewModel.DesignatorCustomFont):
                    if (!IsPropertyValueDefined(nameof(SchPinViewModel.DesignatorUseLocalFontSettings)))
                    {
                        return false;
                    }

                    // Null, from a missing flag property, leaves the font enabled; otherwise the
                    // font is enabled only when local settings are used. Example: null gives true,
                    // false gives false, true gives true.
                    var useCustomFontDesignator = GetUseCustomFontForDesignator();
                    return !useCustomFontDesignator.HasValue || (bool)useCustomFontDesignator;

                case nameof(SchPinViewModel.NameCustomFont):
                    if (!IsPropertyValueDefined(nameof(SchPinViewModel.NameUseLocalFontSettings)))
                    {
                        return false;
                    }

                    var useCustomFontName = GetUseCustomFontForName();
                    return !useCustomFontName.HasValue || (bool)useCustomFontName;
                case nameof(SchPinViewModel.OwnerPartId):
                    // The multi-part flag is read as a plain bool, so this row is enabled only for
                    // multi-part components.
                    return (bool) ViewModel.GetPropertyValue(nameof(SchPinViewModel.IsMultiPartComponent));
            }

            return true;
        }

        /// <summary>
        /// Returns null when the property is not in the view model, which GetPropertyEnabled treats
        /// as enabled.
        /// </summary>
        private bool? GetUseCustomFontForDesignator()
        {
            var propDesignatorCustomFont = ViewModel.GetPropertyByName(nameof(SchPinViewModel.DesignatorUseLocalFontSettings));
            return (bool?)propDesignatorCustomFont?.Value;
        }

        private bool? GetUseCustomFontForName()
        {
            var propNameCustomFont = ViewModel.GetPropertyByName(nameof(SchPinViewModel.NameUseLocalFontSettings));
            return (bool?)propNameCustomFont?.Value;
        }

        /// <summary>
        /// Each flag refreshes only the enabled state of its dependent rows; any other property
        /// name does nothing here.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == nameof(SchPinViewModel.DesignatorCustomizePosition))
            {
                UpdatePropertyEnabled(nameof(SchPinViewModel.Designator_CustomPosition_HorizontalMargin));
                UpdatePropertyEnabled(nameof(SchPinViewModel.Designator_CustomPosition_VerticalMargin));
                UpdatePropertyEnabled(nameof(SchPinViewModel.Designator_CustomPosition_RotationRelative));
                UpdatePropertyEnabled(nameof(SchPinViewModel.Designator_CustomPosition_RotationAnchor));

            }
            else if (propertyName == nameof(SchPinViewModel.NameCustomizePosition))
            {
                UpdatePropertyEnabled(nameof(SchPinViewModel.Name_CustomPosition_HorizontalMargin));
                UpdatePropertyEnabled(nameof(SchPinViewModel.Name_CustomPosition_VerticalMargin));
                UpdatePropertyEnabled(nameof(SchPinViewModel.Name_CustomPosition_RotationRelative));
                UpdatePropertyEnabled(nameof(SchPinViewModel.Name_CustomPosition_RotationAnchor));

            }
            else if (propertyName == nameof(SchPinViewModel.NameUseLocalFontSettings))
            {
                UpdatePropertyEnabled(nameof(SchPinViewModel.NameCustomFont));
            }
            else if (propertyName == nameof(SchPinViewModel.DesignatorUseLocalFontSettings))
            {
                UpdatePropertyEnabled(nameof(SchPinViewModel.DesignatorCustomFont));
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(SchPinViewModel.DesignatorCustomizePosition));
            UpdateDependentProperties(nameof(SchPinViewModel.NameCustomizePosition));
            UpdateDependentProperties(nameof(SchPinViewModel.DesignatorUseLocalFontSettings));
            UpdateDependentProperties(nameof(SchPinViewModel.NameUseLocalFontSettings));
            // OwnerPartId has no branch in UpdateDependentProperties, so its enabled state is set
            // directly.
            UpdatePropertyEnabled(nameof(SchPinViewModel.OwnerPartId));
        }
    }
}
