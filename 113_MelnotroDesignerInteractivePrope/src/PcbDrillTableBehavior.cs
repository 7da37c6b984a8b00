/*
 * Controls visibility of the drill table's font rows and its extra-action row. The TrueType and
 * stroke font rows follow a defined TextKind. The extra-action row follows the value of
 * IsExtraActionAvailable. SetInitialState evaluates all three rows, and later TextKind changes
 * re-evaluate the two font rows.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbDrillTableBehavior : BaseBehavior
    {
        public PcbDrillTableBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            bool retVal = true;
            // Read before the switch even for rows that do not use it.
            bool isPropertyValueDefined = IsTextKindValueDefined();
            switch (propertyName)
            {
                case "TrueTypeSettingsFont":
                    // Unlike the dimension panel, the &= keeps a false answer from
                    // IsVisibleProperty. The text-kind check can only narrow the result further.
                    if (IsSearchableProperty(propertyName))
                    {
                        retVal &= IsVisibleProperty(propertyName);
                        if (!retVal)
                            break;
                    }
                    TTextKind? tKind = GetTextKind();
                    // When there is no TextKind property, the row keeps its current value, which
                    // is true unless the searchable check cleared it.
                    if (tKind == null) break;
                    // Example: a defined eTextStroke kind leaves this row false and the stroke row
                    // true. An undefined kind leaves both false.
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
                case "IsExtraActionAvailable":
                    // A missing property keeps the row shown. Otherwise it shows only when the
                    // value is defined and true.
                    bool? isExtraAvailable = this.GetExtraActionAvailableValue();
                    if (isExtraAvailable == null)
                        break;

                    retVal &= this.IsExtraActionAvailableDefined() && (bool)isExtraAvailable;
                    break;
                default:
                    break;
            }
            return retVal;
        }

        public override void SetInitialState()
        {
            UpdatePropertyVisible("TrueTypeSettingsFont");
            UpdatePropertyVisible("StrokeSettingsFont");
            UpdatePropertyVisible("IsExtraActionAvailable");
        }

        /// <summary>
        /// Only the font rows react to TextKind. The extra-action row is evaluated just at initial
        /// state.
        /// </summary>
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
        /// Returns null when no TextKind property exists; otherwise it unboxes the value as a
        /// TTextKind.
        /// </summary>
        private TTextKind? GetTextKind()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("TextKind");
            if (prop != null)
            {
                return (TTextKind)prop.Value;
            }

            return null;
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

        /// <summary>
        /// Unboxes the value directly once the property exists, so its value must be a bool.
        /// </summary>
        private bool? GetExtraActionAvailableValue()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("IsExtraActionAvailable");
            if (prop != null)
            {
                return (bool)prop.Value;
            }

            return null;
        }

        /// <summary>
        /// False both when the property is missing and when its value is not defined.
        /// </summary>
        private bool IsExtraActionAvailableDefined()
        {
            IViewModelProperty prop = ViewModel.GetPropertyByName("IsExtraActionAvailable");
            if (prop != null && prop.ValueDefined)
            {
                return true;
            }

            return false;
        }
    }
}
