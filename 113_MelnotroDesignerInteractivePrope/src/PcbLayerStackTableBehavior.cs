/*
 * Shows the layer-stack table's TrueType or stroke font row according to a defined TextKind value.
 * Searchable rows first check IsVisibleProperty. SetInitialState evaluates both rows, and TextKind
 * changes re-evaluate them.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLayerStackTableBehavior : BaseBehavior
    {
        public PcbLayerStackTableBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            bool retVal = true;
            bool isPropertyValueDefined = IsTextKindValueDefined();
            switch (propertyName)
            {
                case "TrueTypeSettingsFont":
                    // The &= keeps a false answer from IsVisibleProperty. The text-kind check
                    // below can only narrow the result further.
                    if (IsSearchableProperty(propertyName))
                    {
                        retVal &= IsVisibleProperty(propertyName);
                        if (!retVal)
                            break;
                    }
                    TTextKind? tKind = GetTextKind();
                    // With no TextKind value available, the row keeps its current result, which is
                    // true unless the searchable check cleared it.
                    if (tKind == null) break;
                    // When TextKind is not defined, both font rows hide. A defined eTextTrueType
                    // shows only this row.
                    retVal &= (isPropertyValueDefined && tKind == TTextKind.eTextTrueType);
                    break;
                case "StrokeSettingsFont":
                    if (IsSearchableProperty(propertyName))
                    {
                        retVal &= IsVisibleProperty(propertyName);
                        if (!retVal)
                            break;
                    }
                    TTextKind? tKind1 = GetTextKind();
                    if (tKind1 == null)
                        break;
                    retVal &= (isPropertyValueDefined && tKind1 == TTextKind.eTextStroke);
                    break;
            }
            return retVal;
        }

        public override void SetInitialState()
        {
            UpdatePropertyVisible("TrueTypeSettingsFont");
            UpdatePropertyVisible("StrokeSettingsFont");
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "TextKind":
                    UpdatePropertyVisible("TrueTypeSettingsFont");
                    UpdatePropertyVisible("StrokeSettingsFont");
                    break;
            }
        }

        /// <summary>
        /// Gives null both when the property is missing and when its value is null.
        /// </summary>
        private TTextKind? GetTextKind()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("TextKind");
            return (TTextKind?)prop?.Value;
        }

        private bool IsTextKindValueDefined()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("TextKind");
            if (prop != null && prop.ValueDefined)
            {
                return true;
            }

            return false;
        }
    }
}
