/*
 * Works out whether PCB text property fields are visible and enabled. The inputs are text kind,
 * multiline, inverted, parameter flags, barcode kind, barcode render mode, border space type and
 * the QR feature flag. Private getters read each input through GetPropertyByName and return null
 * when the property is absent, except the two parameter getters, which return false.
 * GetPropertyVisible and GetPropertyEnabled start from true and only narrow it, so unlisted names
 * stay visible and enabled. UpdateDependentProperties and ViewModelPropertyChanged list the fields
 * to refresh after an input changes, and SetInitialState refreshes the groups once.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbTextBehavior : BaseBehavior
    {
        public PcbTextBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // Each case only ANDs conditions into this value. Any name without a case is reported
            // visible.
            var isAvailable = true;

            // True only when a TextKind property exists and its ValueDefined is set. Most cases
            // below require it, so those fields hide when the text kind is not defined.
            var isTextKindValueDefined = IsTextKindValueDefined();

            switch (propertyName)
            {
                case "MultilineTextWidth":
                case "MultilineTextHeight":
                case "MultilineTextAutoPosition":
                    var isMultiline = GetIsMultiline();
                    var inverted = GetInverted();
                    var textKind = GetTextKind();
                    // With a defined text kind, the fields show when any of the three values is
                    // missing, when the text is multiline, or when it is inverted TrueType.
                    // Example: Stroke, not multiline, inverted gives false. TrueType, not
                    // multiline, inverted gives true.
                    isAvailable &=
                        (isTextKindValueDefined && (!(isMultiline.HasValue && inverted.HasValue && textKind.HasValue) || isMultiline.GetValueOrDefault() || (textKind == RT_PCB.TTextKind.True_Type && inverted.GetValueOrDefault())));
                    break;

                case "AdvanceSnapping":
                    var textKindAdvanceSnapping = GetTextKind();
                    // Hidden only for barcode text. A missing TextKind value still shows the field
                    // as long as the kind is defined.
                    isAvailable &= isTextKindValueDefined && (!textKindAdvanceSnapping.HasValue || textKindAdvanceSnapping != RT_PCB.TTextKind.Barcode);
                    break;

                case "TTFOffsetFromInvertedRect":
                case "BorderSpaceType":
                case "InvertedTTTextBorder":
                    GetInverted();
                    var textKindVisible = GetTextKind();
                    // Same rule as AdvanceSnapping: shown for a defined, non-barcode text kind.
                    isAvailable &=
                        isTextKindValueDefined && (!textKindVisible.HasValue || textKindVisible != RT_PCB.TTextKind.Barcode);
                    break;

                case "TrueTypeSettingsMultiline":
                case "TrueTypeSettingsFont":
                    var trueTypeProp = GetTextKind();
                    // Without a TextKind property the case stops with true, so the field shows
                    // without the defined check.
                    if (trueTypeProp == null)
                    {
                        break;
                    }

                    isAvailable &= isTextKindValueDefined && trueTypeProp == RT_PCB.TTextKind.True_Type;
                    break;

                case "SettingsBorder":
                    var settingsBorderProp = GetTextKind();
                    if (settingsBorderProp == null)
                    {
                        break;
                    }

                    // Border settings apply to every defined kind except barcode.
                    isAvailable &= isTextKindValueDefined && settingsBorderProp != RT_PCB.TTextKind.Barcode;
                    break;

                case "StrokeSettingsFont":
                case "StrokeSettingsMultiline":
                    // For names IsSearchableProperty reports, the base IsVisibleProperty result is
                    // ANDed in first. A false result ends the case before the text kind is read.
                    if (IsSearchableProperty(propertyName))
                    {
                        isAvailable &= IsVisibleProperty(propertyName);
                        if (!isAvailable)
                        {
                            break;
                        }
                    }

                    var strokeTypeProp = GetTextKind();
                    if (strokeTypeProp == null)
                    {
                        break;
                    }

                    isAvailable &= isTextKindValueDefined && strokeTypeProp == RT_PCB.TTextKind.Stroke;
                    break;

                case "BarCodeType":
                    var barCodeTypeTextKind = GetTextKind();
                    var qrCodeFeatureEnabled = GetQrCodeEnabled();
                    // A missing QR feature flag counts as false. The field then hides even when
                    // there is no TextKind property.
                    isAvailable &= qrCodeFeatureEnabled.GetValueOrDefault();
                    if (barCodeTypeTextKind == null)
                    {
                        break;
                    }

                    isAvailable &= isTextKindValueDefined && barCodeTypeTextKind == RT_PCB.TTextKind.Barcode;
                    break;

                case "BarCodeSettings":
                case "BarCodeSymbology":
                    var barCodeTextKind = GetTextKind();
                    // The barcode-kind check only applies when a TextKind value is present. A
                    // missing PcbBarCodeKind leaves just that check.
                    if (barCodeTextKind != null)
                    {
                        isAvailable &= isTextKindValueDefined && barCodeTextKind == RT_PCB.TTextKind.Barcode;
                    }
                    var pcbBarCodeKind = GetPcbBarcodeKind();
                    if (pcbBarCodeKind == null)
                    {
                        break;
                    }

                    // These settings are for non-QR barcodes. Either QR encoding hides them.
                    isAvailable &= pcbBarCodeKind != PcbBarCodeKind.QR_Code_With_Normal_Encoding && pcbBarCodeKind != PcbBarCodeKind.QR_Code_With_UTF8_Encoding;
                    break;

                case "QRCodeSettingsType":
                    var qrCodeTextKind = GetTextKind();
                    if (qrCodeTextKind != null)
                    {
                        isAvailable &= isTextKindValueDefined && qrCodeTextKind == RT_PCB.TTextKind.Barcode;
                    }
                    var barCodeSymbologyKind = GetPcbBarcodeKind();
                    if (barCodeSymbologyKind == null)
                    {
                        break;
                    }

                    // The mirror of the case above: shown only for the two QR encodings. So for a
                    // known barcode kind, only one of the two groups is visible.
                    isAvailable &= isTextKindValueDefined && (barCodeSymbologyKind is PcbBarCodeKind.QR_Code_With_Normal_Encoding or PcbBarCodeKind.QR_Code_With_UTF8_Encoding);
                    break;

                case "Name":
                case "ParameterAutoPosition":
                case "ParameterSpecificProperties":
                    // Shown only when every object is a parameter with a defined flag, since
                    // GetAllIsParameter needs both value and ValueDefined.
                    isAvailable &= GetAllIsParameter().GetValueOrDefault();
                    break;

                case "TextSpecificProperties":
                    // GetAnyIsParameter treats an undefined flag as true, so mixed selections hide
                    // the text-only properties.
                    isAvailable &= !GetAnyIsParameter().GetValueOrDefault();
                    break;

                case "SimpleTextSettings":
                    // Simple settings need neither multiline nor any parameter.
                    // AdvancedTextSettings below uses the exact negation, so exactly one of the
                    // two groups is visible.
                    isAvailable &= !GetIsMultiline().GetValueOrDefault() && !GetAnyIsParameter().GetValueOrDefault();
                    break;

                case "AllParameterTextSettings":
                    // This pair uses opposite conditions, so exactly one of
                    // AllParameterTextSettings and NotAllParameterTextSettings shows.
                    isAvailable &= GetAllIsParameter().GetValueOrDefault();
                    break;

                case "NotAllParameterTextSettings":
                    isAvailable &= !GetAllIsParameter().GetValueOrDefault();
                    break;

                case "NoParameterTextSettings":
                    isAvailable &= !GetAnyIsParameter().GetValueOrDefault();
                    break;

                case "AdvancedTextSettings":
                    isAvailable &= GetIsMultiline().GetValueOrDefault() || GetAnyIsParameter().GetValueOrDefault();
                    break;
                case "PcbBarCodeKind":
                    // The kind selector follows the QR feature flag, and a missing flag hides it.
                    isAvailable &= GetQrCodeEnabled().GetValueOrDefault();
                    break;
            }

            return isAvailable;
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Enabled state defaults to true for any name not handled below.
            var isAvailable = true;

            switch (propertyName)
            {
                case "InvertedTTTextBorder":
                    var borderSpaceTypeForInvTrueTypeText = GetTextBorderSpaceType();
                    // A missing BorderSpaceType leaves both border fields enabled.
                    if (borderSpaceTypeForInvTrueTypeText == null)
                    {
                        break;
                    }

                    // This field needs Manual and the offset below needs Automatically. Once the
                    // type is known, at most one of them is enabled.
                    isAvailable &= borderSpaceTypeForInvTrueTypeText == RT_PCB.TTextBorderSpaceType.Manual;
                    break;

                case "TTFOffsetFromInvertedRect":
                    var borderSpaceType = GetTextBorderSpaceType();
                    if (borderSpaceType == null)
                    {
                        break;
                    }

                    isAvailable &= borderSpaceType == RT_PCB.TTextBorderSpaceType.Automatically;
                    break;

                case "BarCodeMinPixelSize":
                case "BarCodeMinWidth":
                    var barCodeRenderMode = GetBarcodeRenderMode();
                    if (barCodeRenderMode == null)
                    {
                        break;
                    }

                    // Minimum width and pixel size apply to Normal rendering, and full width
                    // applies to Combined. An absent render mode leaves all three enabled.
                    isAvailable &= barCodeRenderMode == RT_PCB.TBarcodeRenderMode.Normal;
                    break;

                case "BarCodeFullWidth":
                    var barCodeRenderModeComb = GetBarcodeRenderMode();
                    if (barCodeRenderModeComb == null)
                    {
                        break;
                    }

                    isAvailable &= barCodeRenderModeComb == RT_PCB.TBarcodeRenderMode.Combined;
                    break;

                case "Name":
                    // Name is always read-only, whatever the other properties hold.
                    isAvailable = false;
                    break;
            }

            return isAvailable;
        }

        /// <summary>
        /// Returns null when the BarCodeRenderMode property is absent. The cast requires the stored
        /// value to be this enum.
        /// </summary>
        private RT_PCB.TBarcodeRenderMode? GetBarcodeRenderMode()
        {
            var inverted = ViewModel.GetPropertyByName("BarCodeRenderMode");
            if (inverted != null)
            {
                return (RT_PCB.TBarcodeRenderMode)inverted.Value;
            }

            return null;
        }

        private RT_PCB.TTextBorderSpaceType? GetTextBorderSpaceType()
        {
            var textBorderSpaceType = ViewModel.GetPropertyByName("BorderSpaceType");
            if (textBorderSpaceType != null)
            {
                return (RT_PCB.TTextBorderSpaceType)textBorderSpaceType.Value;
            }

            return null;
        }

        private PcbBarCodeKind? GetPcbBarcodeKind()
        {
            var barCodeKind = ViewModel.GetPropertyByName("PcbBarCodeKind");
            if (barCodeKind != null)
            {
                return (PcbBarCodeKind)barCodeKind.Value;
            }

            return null;
        }

        /// <summary>
        /// Returns the raw value even when ValueDefined is false. Callers pair it with
        /// IsTextKindValueDefined.
        /// </summary>
        private RT_PCB.TTextKind? GetTextKind()
        {
            var textKind = ViewModel.GetPropertyByName("TextKind");
            if (textKind != null)
            {
                return (RT_PCB.TTextKind)textKind.Value;
            }

            return null;
        }

        private bool IsTextKindValueDefined()
        {
            var textKind = ViewModel.GetPropertyByName("TextKind");
            return textKind != null && textKind.ValueDefined;
        }

        private bool? GetIsMultiline()
        {
            var isMultiline = ViewModel.GetPropertyByName("IsMultiline");
            if (isMultiline != null)
            {
                return (bool)isMultiline.Value;
            }

            return null;
        }

        /// <summary>
        /// Never returns null: an absent property gives false. A true value counts only when
        /// ValueDefined is also set.
        /// </summary>
        private bool? GetAllIsParameter()
        {
            var isAllParameterTypes = ViewModel.GetPropertyByName("IsAllObjectsIsParameters");

            if (isAllParameterTypes == null)
            {
                return false;
            }

            return (bool)isAllParameterTypes.Value && isAllParameterTypes.ValueDefined;
        }

        /// <summary>
        /// An absent property gives false. Otherwise a true value or an undefined value gives true,
        /// which puts undefined on the parameter side.
        /// </summary>
        private bool? GetAnyIsParameter()
        {
            var isAnyParameterType = ViewModel.GetPropertyByName("IsParameter");

            if (isAnyParameterType == null)
            {
                return false;
            }

            return (bool)isAnyParameterType.Value || !isAnyParameterType.ValueDefined;
        }

        private bool? GetInverted()
        {
            var inverted = ViewModel.GetPropertyByName("Inverted");
            if (inverted != null)
            {
                return (bool)inverted.Value;
            }

            return null;
        }

        private bool? GetAdvanceSnapping()
        {
            var advanceSnapping = ViewModel.GetPropertyByName("AdvanceSnapping");
            if (advanceSnapping != null)
            {
                return (bool)advanceSnapping.Value;
            }

            return null;
        }

        /// <summary>
        /// Null when the IsQrFeatureEnabled property is absent. Callers turn null into false with
        /// GetValueOrDefault.
        /// </summary>
        private bool? GetQrCodeEnabled()
        {
            var is2DCodeFatureEnabled = ViewModel.GetPropertyByName("IsQrFeatureEnabled");
            if (is2DCodeFatureEnabled != null)
            {
                return (bool)is2DCodeFatureEnabled.Value;
            }

            return null;
        }

        /// <summary>
        /// Maps a changed input to the fields whose visibility or enabled state it affects. These
        /// must stay in step with the conditions in GetPropertyVisible and GetPropertyEnabled.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsMultiline":
                    UpdatePropertyVisible("MultilineTextAutoPosition");
                    UpdatePropertyVisible("MultilineTextWidth");
                    UpdatePropertyVisible("MultilineTextHeight");
                    UpdatePropertyVisible("TextAlignmentHorizontal");
                    UpdatePropertyVisible("TextAlignmentVertical");

                    break;
                case "Inverted":
                    UpdatePropertyVisible("InvertedTTTextBorder");
                    UpdatePropertyVisible("TTFOffsetFromInvertedRect");
                    UpdatePropertyVisible("MultilineTextAutoPosition");
                    UpdatePropertyVisible("BorderSpaceType");
                    UpdatePropertyVisible("MultilineTextWidth");
                    UpdatePropertyVisible("MultilineTextHeight");
                    UpdatePropertyVisible("TextAlignmentHorizontal");
                    UpdatePropertyVisible("TextAlignmentVertical");

                    break;
                // Name is refreshed for both visibility and enabled state, because it appears in
                // both getters.
                case "IsAllObjectsIsParameters":
                    UpdatePropertyVisible("Name");
                    UpdatePropertyEnabled("Name");
                    UpdatePropertyVisible("ParameterAutoPosition");
                    UpdatePropertyVisible("ParameterSpecificProperties");
                    UpdatePropertyVisible("TextSpecificProperties");
                    break;

                case "BorderSpaceType":
                    UpdatePropertyEnabled("InvertedTTTextBorder");
                    UpdatePropertyEnabled("TTFOffsetFromInvertedRect");
                    break;

                case "BarCodeRenderMode":
                    UpdatePropertyEnabled("BarCodeMinWidth");
                    UpdatePropertyEnabled("BarCodeFullWidth");
                    UpdatePropertyEnabled("BarCodeMinPixelSize");
                    break;
            }
        }

        /// <summary>
        /// Group visibilities are refreshed directly first. Then UpdateDependentProperties is
        /// reused for four inputs, which also computes the enabled states for border and barcode
        /// fields.
        /// </summary>
        public override void SetInitialState()
        {
            UpdatePropertyVisible("SettingsBorder");
            UpdatePropertyVisible("TrueTypeSettingsFont");
            UpdatePropertyVisible("TrueTypeSettingsMultiline");
            UpdatePropertyVisible("StrokeSettingsFont");
            UpdatePropertyVisible("StrokeSettingsMultiline");
            UpdatePropertyVisible("BarCodeType");
            UpdatePropertyVisible("BarCodeSettings");
            UpdatePropertyVisible("QRCodeSettingsType");

            UpdatePropertyVisible("SimpleTextSettings");
            UpdatePropertyVisible("AdvancedTextSettings");

            UpdatePropertyVisible("AllParameterTextSettings");
            UpdatePropertyVisible("NotAllParameterTextSettings");
            UpdatePropertyVisible("NoParameterTextSettings");

            UpdatePropertyVisible("InvertedTTTextBorder");
            UpdatePropertyVisible("TTFOffsetFromInvertedRect");
            UpdatePropertyVisible("BorderSpaceType");

            UpdateDependentProperties("IsMultiline");
            UpdateDependentProperties("IsAllObjectsIsParameters");
            UpdateDependentProperties("BorderSpaceType");
            UpdateDependentProperties("BarCodeRenderMode");
        }

        /// <summary>
        /// TextKind and PcbBarCodeKind changes only refresh the visibility of the groups that
        /// depend on them.
        /// </summary>
        public override void ViewModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "TextKind":
                    UpdatePropertyVisible("SettingsBorder");
                    UpdatePropertyVisible("TrueTypeSettingsFont");
                    UpdatePropertyVisible("TrueTypeSettingsMultiline");
                    UpdatePropertyVisible("StrokeSettingsFont");
                    UpdatePropertyVisible("StrokeSettingsMultiline");
                    UpdatePropertyVisible("BarCodeType");
                    UpdatePropertyVisible("BarCodeSettings");
                    UpdatePropertyVisible("BarCodeSymbology");
                    UpdatePropertyVisible("QRCodeSettingsType");

                    break;
                case "PcbBarCodeKind":
                    UpdatePropertyVisible("BarCodeSettings");
                    UpdatePropertyVisible("BarCodeSymbology");
                    UpdatePropertyVisible("QRCodeSettingsType");
                    UpdatePropertyVisible("BarCodeKind");
                    break;
                case "IsMultiline":
                    UpdatePropertyVisible("SimpleTextSettings");
                    UpdatePropertyVisible("AdvancedTextSettings");
                    UpdatePropertyVisible("BarCodeRenderMode");
                    break;
            }
        }
    }
}
