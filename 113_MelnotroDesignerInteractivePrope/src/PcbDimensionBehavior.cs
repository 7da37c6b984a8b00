/*
 * Controls the dimension panel: the Sample row can never be edited, and the font rows follow
 * DimensionTextKind. FontSettings needs a defined text kind. The TrueType and stroke font rows
 * additionally need the matching kind. Searchable rows first check IsVisibleProperty, and a false
 * result there keeps the row hidden. SetInitialState runs the text-kind refresh once and disables
 * Sample.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbDimensionBehavior : BaseBehavior
    {
        public PcbDimensionBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Compares the name with nameof of the view-model member, so renaming that member
            // keeps the check in step.
            if (string.Equals(propertyName, nameof(PcbDimensionViewModel.Sample)))
            {
                return false;
            }

            return base.GetPropertyEnabled(propertyName);
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            bool retVal = true;
            // Read once before the switch and shared by all three font cases.
            bool isDimensionTextKindValueDefined = IsDimensionTextKindValueDefined();
            switch (propertyName)
            {
                case nameof(PcbDimensionViewModel.FontSettings):
                    // A false answer from IsVisibleProperty breaks out with the row hidden. A true
                    // answer is then replaced below, so the text-kind rule alone decides.
                    if (IsSearchableProperty(propertyName))
                    {
                        retVal &= IsVisibleProperty(propertyName);
                        if (!retVal)
                            break;
                    }
                    retVal = isDimensionTextKindValueDefined;
                    break;
                case nameof(PcbDimensionViewModel.TrueTypeSettingsFont):
                    if (IsSearchableProperty(propertyName))
                    {
                        retVal &= IsVisibleProperty(propertyName);
                        if (!retVal)
                            break;
                    }
                    // Example: a defined TrueType kind shows this row and hides the stroke row. An
                    // undefined kind hides all three font rows.
                    retVal = isDimensionTextKindValueDefined && GetDimensionTextKind() == PcbDimensionTextKind.TrueType;
                    break;
                case nameof(PcbDimensionViewModel.StrokeSettingsFont):
                    if (IsSearchableProperty(propertyName))
                    {
                        retVal &= IsVisibleProperty(propertyName);
                        if (!retVal)
                            break;
                    }
                    retVal = isDimensionTextKindValueDefined && GetDimensionTextKind() == PcbDimensionTextKind.Stroke;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Returns null when the view model has no DimensionTextKind property; otherwise it unboxes
        /// the value as a PcbDimensionTextKind.
        /// </summary>
        private PcbDimensionTextKind? GetDimensionTextKind()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("DimensionTextKind");
            if (prop != null)
            {
                return (PcbDimensionTextKind)prop.Value;
            }

            return null;
        }

        /// <summary>
        /// False both when the property is missing and when its value is not defined.
        /// </summary>
        private bool IsDimensionTextKindValueDefined()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("DimensionTextKind");
            return prop != null && prop.ValueDefined;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "DimensionTextKind":
                    UpdatePropertyVisible(nameof(PcbDimensionViewModel.FontSettings));
                    UpdatePropertyVisible(nameof(PcbDimensionViewModel.TrueTypeSettingsFont));
                    UpdatePropertyVisible(nameof(PcbDimensionViewModel.StrokeSettingsFont));
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties("DimensionTextKind");
            // Sample is refreshed so its disabled state from GetPropertyEnabled takes effect from
            // the start.
            UpdatePropertyEnabled(nameof(PcbDimensionViewModel.Sample));
        }
    }
}
