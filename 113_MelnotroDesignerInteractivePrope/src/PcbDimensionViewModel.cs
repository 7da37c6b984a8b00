/*
 * Exposes the properties of selected PCB dimension objects for a property editor, reading and
 * writing each value on the data objects held in the base class's DataObjectsInternal, addressed
 * by the property's own name. Most editable properties share one pattern: the public setter checks
 * a per-property suppress flag, sets it, calls a private Set method that writes through
 * SetDataObjectPropertyValue and then raises PropertyChanged, and clears the flag in a finally
 * block. Getters return a fallback (null, 0, false, Stroke or the type default) when no data
 * objects are loaded. Choice lists for units, format, text position and arrow position come from
 * the first selected object, and precision uses a fixed list. Each reload rechecks fonts against
 * the installed set to decide whether a notification is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
#nullable enable 
    /// <summary>
    /// View model for dimension objects; the typed DataObjects view and DataObjectType both refer
    /// to PcbDimensionDataObject, and every property value lives on those objects rather than in
    /// this class, except the three font setting flags and the cached font check.
    /// </summary>
    public class PcbDimensionViewModel : PcbGroupViewModel, ITextViewModel
    {
        /// <summary>
        /// Re-entrancy guard for TextPrecision: while SetTextPrecision runs, including the
        /// PropertyChanged it raises, any nested set of TextPrecision returns without writing.
        /// </summary>
        private bool supressTextPrecision;
        /// <summary>
        /// Cached result of the font check, refreshed only in OnReload; HaveNotifications reads
        /// this value, so it reflects the state at the last reload.
        /// </summary>
        private bool hasUnavailableFonts;

        /// <summary>
        /// Boxed as object because GetPropertyPossibleValues returns IEnumerable&lt;object&gt;; the
        /// seven values 0 through 6 are shared by every instance.
        /// </summary>
        private static readonly object[] TextPrecisionPossibleValues = 
        [
            0, 
            1,
            2,
            3,
            4,
            5,
            6
        ];


        /// <summary>
        /// Passes the navigation service to the base class; no other state is set up here.
        /// </summary>
        public PcbDimensionViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        /// <summary>
        /// Picks the choice list by property name; names not handled here fall through to the base
        /// class.
        /// </summary>
        public override IEnumerable<object>? GetPropertyPossibleValues(PropertyInfo prop)
        {
            // Matching on prop.Name means a property of the same name on another type would get
            // the same list.
            switch (prop.Name)
            {
                case nameof(TextDimensionUnit):
                    // Only the first selected object supplies the list, so with three objects
                    // selected the lists of the second and third are not consulted; with no
                    // objects, or DataObjects null, the result is null.
                    return DataObjects?.FirstOrDefault()?.TextDimensionUnits;
                case nameof(TextFormat):
                    return DataObjects?.FirstOrDefault()?.TextFormats;
                case nameof(TextPosition):
                    return DataObjects?.FirstOrDefault()?.TextPositions;
                case nameof(ArrowPosition):
                    return DataObjects?.FirstOrDefault()?.ArrowPositions;
                case nameof(TextPrecision):
                    // Fixed list, independent of the selection, so precision choices are offered
                    // even when no objects are loaded.
                    return TextPrecisionPossibleValues;

                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <summary>
        /// Plain auto-properties stored on the view model itself; their values are not forwarded to
        /// the data objects.
        /// </summary>
        public bool FontSettings { get; set; }

        public bool TrueTypeSettingsFont { get; set; }

        public bool StrokeSettingsFont { get; set; }

        /// <summary>
        /// Typed as object so the edited value matches the boxed ints offered as choices.
        /// </summary>
        public object? TextPrecision
        {
            get => GetTextPrecision();
            set
            {
                // A set that arrives while this property is already being set is dropped rather
                // than written twice.
                if (!supressTextPrecision)
                {
                    try
                    {
                        // The flag goes up before the write so notifications raised inside
                        // SetTextPrecision cannot loop back into it.
                        supressTextPrecision = true;
                        SetTextPrecision(value);
                    }
                    finally
                    {
                        // Cleared in finally so an exception during the write does not leave the
                        // property permanently ignoring sets.
                        supressTextPrecision = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns boxed 0 when nothing is loaded; otherwise the cast to int requires the stored
        /// value to come back as a boxed int, e.g. a boxed 3 yields 3.
        /// </summary>
        private object? GetTextPrecision() => DataObjectsInternal == null ? (object)0 : (int)GetDataObjectPropertyValue(nameof(TextPrecision));

        private void SetTextPrecision(object? newValue)
        {
            // The value is written before notifying, so listeners that read TextPrecision in
            // response see the new value.
            SetDataObjectPropertyValue(nameof(TextPrecision), newValue);
            OnPropertyChanged(nameof(TextPrecision));
        }


        // Section to handle notifications regarding fonts.
        public override List<ITextDataObject> GetObjectsWithUnavailableFonts(CheckFontFor checkFontFor = CheckFontFor.None)
        {
            // A hash set makes each membership test a lookup, relying on FontNameWrapper's
            // equality to match names.
            var installedFonts = new HashSet<FontNameWrapper>(FontNameWrapperHelper.GetInstalledFonts());

            // With the default CheckFontFor.None only TrueType-kind objects are tested; only
            // CheckFontFor.All widens the test to every object, so any other value behaves like
            // None. Example: three objects, two TrueType, one of those using a font not installed,
            // gives a list of one under None. A null DataObjects gives an empty list.
            return (DataObjects ?? Enumerable.Empty<PcbDimensionDataObject>()).Where(o => (checkFontFor == CheckFontFor.All || o.DimensionTextKind == PcbDimensionTextKind.TrueType)
                && !installedFonts.Contains(o.FontName)).Cast<ITextDataObject>().ToList();
        }

        protected override void OnReload()
        {
            // The base reload runs first so the font check below looks at the reloaded objects.
            base.OnReload();
            // Uses the default argument, so only TrueType-kind objects with missing fonts set the
            // flag.
            hasUnavailableFonts = GetObjectsWithUnavailableFonts().Any();
        }

        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        [ViewGeneratorIgnore] public override bool UseNotificationsPanel => true;

        /// <summary>
        /// Both conditions must hold: the PcbHelper option check and the cached result from the
        /// last reload.
        /// </summary>
        public override bool HaveNotifications => PcbHelper.IsOptionPcbTextTrueTypeFontSavingSupported() && hasUnavailableFonts;

        /// <summary>
        /// An iterator: HaveNotifications is evaluated when the sequence is enumerated, not when
        /// the property is read, and it yields at most one message.
        /// </summary>
        public override IEnumerable<IPanelNotificationMessage> NotificationMessages
        {
            get
            {
                // Re-reading HaveNotifications here means a reload between reading the property
                // and enumerating it changes the outcome.
                if (HaveNotifications)
                {
                    yield return HasUnavailableFontsMessage.Instance;
                }
            }
        }
        // End of section

        public PcbDimensionTextKind DimensionTextKind 
        { 
            // Reports Stroke when nothing is loaded; otherwise the stored value is unboxed as the
            // enum.
            get => DataObjectsInternal == null ? PcbDimensionTextKind.Stroke : (PcbDimensionTextKind)GetDataObjectPropertyValue(nameof(DimensionTextKind)); 
            // Unlike the other properties, this setter has no suppress flag, so re-entrant sets
            // are not blocked.
            set
            {
                // UpdateFontName is called only when switching to TrueType, and before the kind is
                // written and announced; setting Stroke skips it.
                if (value == PcbDimensionTextKind.TrueType)
                {
                    UpdateFontName();
                }

                SetDataObjectPropertyValue(nameof(DimensionTextKind), value);
                OnPropertyChanged(nameof(DimensionTextKind));
            } 
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType { get { return typeof(PcbDimensionDataObject); } }

        [ViewGeneratorIgnore]
        public IEnumerable<PcbDimensionDataObject>? DataObjects
        {
            // Cast is lazy: an element that is not a PcbDimensionDataObject throws
            // InvalidCastException when the sequence is enumerated, not when the property is read.
            get { return DataObjectsInternal?.Cast<PcbDimensionDataObject>(); }
            set 
            {
                // Reference comparison: assigning the same collection instance again raises no
                // notification, while a different instance with equal contents does.
                if (DataObjectsInternal == value)
                    return;

                // Writes the untyped base storage that all the Get and Set helpers below read
                // from.
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string? DefaultFocusedPropertyName { get { return "Layer"; } }

        /// <summary>
        /// Shown under the label "Dimension Line Width" although the property is ArrowLineWidth;
        /// ConverterType names the converter used for the length.
        /// </summary>
        [System.ComponentModel.DisplayName("Dimension Line Width")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? ArrowLineWidth
        {
            get => GetArrowLineWidth();
            set
            {
                // Same guard pattern as TextPrecision, with its own flag so a set of one property
                // does not block a set of another.
                if (!supressArrowLineWidth)
                {
                    try
                    {
                        supressArrowLineWidth = true;
                        SetArrowLineWidth(value);
                    }
                    finally
                    {
                        supressArrowLineWidth = false;
                    }
                }
            }
        }
        /// <summary>
        /// Guard flag for ArrowLineWidth; each property's flag sits just below it.
        /// </summary>
        private bool supressArrowLineWidth;

        [System.ComponentModel.DisplayName("Arrow Size")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? ArrowSize
        {
            get => GetArrowSize();
            set
            {
                // Nested sets arriving while SetArrowSize runs are ignored.
                if (!supressArrowSize)
                {
                    try
                    {
                        supressArrowSize = true;
                        SetArrowSize(value);
                    }
                    finally
                    {
                        supressArrowSize = false;
                    }
                }
            }
        }
        private bool supressArrowSize;

        [System.ComponentModel.DisplayName("Arrow Length")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? ArrowLength
        {
            get => GetArrowLength();
            set
            {
                // Guard for ArrowLength, cleared in finally below even if the write throws.
                if (!supressArrowLength)
                {
                    try
                    {
                        supressArrowLength = true;
                        SetArrowLength(value);
                    }
                    finally
                    {
                        supressArrowLength = false;
                    }
                }
            }
        }
        private bool supressArrowLength;

        [System.ComponentModel.DisplayName("Extension Line Width")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? ExtensionLineWidth
        {
            get => GetExtensionLineWidth();
            set
            {
                // Guard for ExtensionLineWidth, same pattern.
                if (!supressExtensionLineWidth)
                {
                    try
                    {
                        supressExtensionLineWidth = true;
                        SetExtensionLineWidth(value);
                    }
                    finally
                    {
                        supressExtensionLineWidth = false;
                    }
                }
            }
        }
        private bool supressExtensionLineWidth;

        /// <summary>
        /// Shown as "Extension Line Gap" while the data object property is addressed as
        /// ExtensionPickGap.
        /// </summary>
        [System.ComponentModel.DisplayName("Extension Line Gap")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? ExtensionPickGap
        {
            get => GetExtensionPickGap();
            set
            {
                if (!supressExtensionPickGap)
                {
                    try
                    {
                        supressExtensionPickGap = true;
                        SetExtensionPickGap(value);
                    }
                    finally
                    {
                        supressExtensionPickGap = false;
                    }
                }
            }
        }
        private bool supressExtensionPickGap;

        [System.ComponentModel.DisplayName("Extension Line Offset")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? ExtensionOffset
        {
            get => GetExtensionOffset();
            set
            {
                // Guard for ExtensionOffset, same pattern.
                if (!supressExtensionOffset)
                {
                    try
                    {
                        supressExtensionOffset = true;
                        SetExtensionOffset(value);
                    }
                    finally
                    {
                        supressExtensionOffset = false;
                    }
                }
            }
        }
        private bool supressExtensionOffset;

        [System.ComponentModel.DisplayName("Text Gap")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? TextGap
        {
            get => GetTextGap();
            set
            {
                // Guard for TextGap, same pattern.
                if (!supressTextGap)
                {
                    try
                    {
                        supressTextGap = true;
                        SetTextGap(value);
                    }
                    finally
                    {
                        supressTextGap = false;
                    }
                }
            }
        }
        private bool supressTextGap;

        /// <summary>
        /// No display name attribute, and its getter does not check for missing data objects; see
        /// GetLayer.
        /// </summary>
        public IBaseWrapper? Layer
        {
            get => GetLayer();
            set
            {
                // Guard for Layer; SetLayer unwraps the value before writing it.
                if (!supressLayer)
                {
                    try
                    {
                        supressLayer = true;
                        SetLayer(value);
                    }
                    finally
                    {
                        supressLayer = false;
                    }
                }
            }
        }
        private bool supressLayer;

        /// <summary>
        /// Its choices come from the first object's TextPositions list in
        /// GetPropertyPossibleValues.
        /// </summary>
        [System.ComponentModel.DisplayName("Text Position")]
        public BaseWrapper<RT_PCB.TDimensionTextPosition>? TextPosition
        {
            get => GetTextPosition();
            set
            {
                // Guard for TextPosition, same pattern.
                if (!supressTextPosition)
                {
                    try
                    {
                        supressTextPosition = true;
                        SetTextPosition(value);
                    }
                    finally
                    {
                        supressTextPosition = false;
                    }
                }
            }
        }
        private bool supressTextPosition;

        /// <summary>
        /// Its choices come from the first object's ArrowPositions list.
        /// </summary>
        [System.ComponentModel.DisplayName("Arrow Position")]
        public BaseWrapper<RT_PCB.TDimensionArrowPosition>? ArrowPosition
        {
            get => GetArrowPosition();
            set
            {
                if (!supressArrowPosition)
                {
                    try
                    {
                        supressArrowPosition = true;
                        SetArrowPosition(value);
                    }
                    finally
                    {
                        supressArrowPosition = false;
                    }
                }
            }
        }
        private bool supressArrowPosition;

        [System.ComponentModel.DisplayName("Text Height")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? TextHeight
        {
            get => GetTextHeight();
            set
            {
                // Guard for TextHeight, same pattern.
                if (!supressTextHeight)
                {
                    try
                    {
                        supressTextHeight = true;
                        SetTextHeight(value);
                    }
                    finally
                    {
                        supressTextHeight = false;
                    }
                }
            }
        }
        private bool supressTextHeight;

        /// <summary>
        /// No display name attribute; a plain bool read from and written to the data objects.
        /// </summary>
        public bool UseTTFonts
        {
            get => GetUseTTFonts();
            set
            {
                if (!supressUseTTFonts)
                {
                    try
                    {
                        supressUseTTFonts = true;
                        SetUseTTFonts(value);
                    }
                    finally
                    {
                        supressUseTTFonts = false;
                    }
                }
            }
        }
        private bool supressUseTTFonts;

        /// <summary>
        /// Shares the label "Font" with FontName below; the two are distinguished only by property
        /// name.
        /// </summary>
        [System.ComponentModel.DisplayName("Font")]
        public StrokeFontStyle StrokeFontStyle
        {
            get => GetStrokeFontStyle();
            set
            {
                // Guard for StrokeFontStyle, same pattern.
                if (!supressStrokeFontStyle)
                {
                    try
                    {
                        supressStrokeFontStyle = true;
                        SetStrokeFontStyle(value);
                    }
                    finally
                    {
                        supressStrokeFontStyle = false;
                    }
                }
            }
        }
        private bool supressStrokeFontStyle;

        [System.ComponentModel.DisplayName("Stroke Width")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int>? TextLineWidth
        {
            get => GetTextLineWidth();
            set
            {
                // Guard for TextLineWidth, shown as "Stroke Width".
                if (!supressTextLineWidth)
                {
                    try
                    {
                        supressTextLineWidth = true;
                        SetTextLineWidth(value);
                    }
                    finally
                    {
                        supressTextLineWidth = false;
                    }
                }
            }
        }
        private bool supressTextLineWidth;

        /// <summary>
        /// Same "Font" label as StrokeFontStyle; this one holds the font name wrapper that
        /// GetObjectsWithUnavailableFonts checks against the installed fonts.
        /// </summary>
        [System.ComponentModel.DisplayName("Font")]
        public FontNameWrapper? FontName
        {
            get => GetFontName();
            set
            {
                // Guard for FontName, same pattern.
                if (!supressFontName)
                {
                    try
                    {
                        supressFontName = true;
                        SetFontName(value);
                    }
                    finally
                    {
                        supressFontName = false;
                    }
                }
            }
        }
        private bool supressFontName;

        [System.ComponentModel.DisplayName("Bold")]
        public bool Bold
        {
            get => GetBold();
            set
            {
                // Guard for Bold, same pattern.
                if (!supressBold)
                {
                    try
                    {
                        supressBold = true;
                        SetBold(value);
                    }
                    finally
                    {
                        supressBold = false;
                    }
                }
            }
        }
        private bool supressBold;

        [System.ComponentModel.DisplayName("Italic")]
        public bool Italic
        {
            get => GetItalic();
            set
            {
                // Guard for Italic, same pattern.
                if (!supressItalic)
                {
                    try
                    {
                        supressItalic = true;
                        SetItalic(value);
                    }
                    finally
                    {
                        supressItalic = false;
                    }
                }
            }
        }
        private bool supressItalic;

        /// <summary>
        /// Shown as "Primary Units"; choices come from the first object's TextDimensionUnits.
        /// </summary>
        [System.ComponentModel.DisplayName("Primary Units")]
        public BaseWrapper<RT_PCB.TDimensionUnit>? TextDimensionUnit
        {
            get => GetTextDimensionUnit();
            set
            {
                if (!supressTextDimensionUnit)
                {
                    try
                    {
                        supressTextDimensionUnit = true;
                        SetTextDimensionUnit(value);
                    }
                    finally
                    {
                        supressTextDimensionUnit = false;
                    }
                }
            }
        }
        private bool supressTextDimensionUnit;

        /// <summary>
        /// Choices come from the first object's TextFormats list, wrapped strings.
        /// </summary>
        [System.ComponentModel.DisplayName("Format")]
        public BaseWrapper<string>? TextFormat
        {
            get => GetTextFormat();
            set
            {
                if (!supressTextFormat)
                {
                    try
                    {
                        supressTextFormat = true;
                        SetTextFormat(value);
                    }
                    finally
                    {
                        supressTextFormat = false;
                    }
                }
            }
        }
        private bool supressTextFormat;

        [System.ComponentModel.DisplayName("Prefix")]
        public string? TextPrefix
        {
            get => GetTextPrefix();
            set
            {
                // Guard for TextPrefix; a null prefix is passed through to the data objects as
                // null.
                if (!supressTextPrefix)
                {
                    try
                    {
                        supressTextPrefix = true;
                        SetTextPrefix(value);
                    }
                    finally
                    {
                        supressTextPrefix = false;
                    }
                }
            }
        }
        private bool supressTextPrefix;

        [System.ComponentModel.DisplayName("Suffix")]
        public string? TextSuffix
        {
            get => GetTextSuffix();
            set
            {
                // Guard for TextSuffix, same pattern.
                if (!supressTextSuffix)
                {
                    try
                    {
                        supressTextSuffix = true;
                        SetTextSuffix(value);
                    }
                    finally
                    {
                        supressTextSuffix = false;
                    }
                }
            }
        }
        private bool supressTextSuffix;

        /// <summary>
        /// Read-only: there is no setter, and the value is read from the data objects on every get.
        /// </summary>
        public string? Sample { get { return GetSample(); } }

#nullable disable 
        /// <summary>
        /// Null when nothing is loaded; otherwise the stored value is unboxed as int and converted,
        /// e.g. a stored 10 becomes a SmartNumericValue from 10. A stored value that is not a boxed
        /// int makes the cast throw.
        /// </summary>
        private SmartNumericValue<int>? GetArrowLineWidth() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(ArrowLineWidth));
        private void SetArrowLineWidth(SmartNumericValue<int>? newValue)
        {
            // The SmartNumericValue itself is passed on, not the int the getter unboxes;
            // SetDataObjectPropertyValue receives it as object.
            SetDataObjectPropertyValue(nameof(ArrowLineWidth), newValue);
            OnPropertyChanged(nameof(ArrowLineWidth));
        }

        /// <summary>
        /// Same read path as ArrowLineWidth: null when unloaded, else unbox to int and convert.
        /// </summary>
        private SmartNumericValue<int>? GetArrowSize() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(ArrowSize));
        private void SetArrowSize(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(ArrowSize), newValue);
            OnPropertyChanged(nameof(ArrowSize));
        }

        /// <summary>
        /// Same read path, for ArrowLength.
        /// </summary>
        private SmartNumericValue<int>? GetArrowLength() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(ArrowLength));
        private void SetArrowLength(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(ArrowLength), newValue);
            OnPropertyChanged(nameof(ArrowLength));
        }

        /// <summary>
        /// Same read path, for ExtensionLineWidth.
        /// </summary>
        private SmartNumericValue<int>? GetExtensionLineWidth() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(ExtensionLineWidth));
        private void SetExtensionLineWidth(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(ExtensionLineWidth), newValue);
            OnPropertyChanged(nameof(ExtensionLineWidth));
        }

        /// <summary>
        /// Reads the data object property named ExtensionPickGap, matching the public property name
        /// rather than its label.
        /// </summary>
        private SmartNumericValue<int>? GetExtensionPickGap() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(ExtensionPickGap));
        private void SetExtensionPickGap(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(ExtensionPickGap), newValue);
            OnPropertyChanged(nameof(ExtensionPickGap));
        }

        /// <summary>
        /// Same read path, for ExtensionOffset.
        /// </summary>
        private SmartNumericValue<int>? GetExtensionOffset() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(ExtensionOffset));
        private void SetExtensionOffset(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(ExtensionOffset), newValue);
            OnPropertyChanged(nameof(ExtensionOffset));
        }

        /// <summary>
        /// Same read path, for TextGap.
        /// </summary>
        private SmartNumericValue<int>? GetTextGap() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(TextGap));
        private void SetTextGap(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(TextGap), newValue);
            OnPropertyChanged(nameof(TextGap));
        }

        /// <summary>
        /// Reads the raw layer value without first checking DataObjectsInternal, unlike the other
        /// getters.
        /// </summary>
        private IBaseWrapper GetLayer()
        {
            var value = GetDataObjectPropertyValue(nameof(Layer));
            // A null value is replaced by the base class's empty-selection object for the Layer
            // list.
            if (value == null)
            {
                // The as cast yields null if that object is not an IBaseWrapper.
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;
            }

            // Non-null values are wrapped as a PcbLayer wrapper; the as cast likewise yields null
            // if the wrapper is not an IBaseWrapper.
            var wrappedObject = WrapExternalObject(value, BaseWrapperType.PcbLayer) as IBaseWrapper;
            return wrappedObject;
        }
        private void SetLayer(IBaseWrapper newValue)
        {
            // Mirrors GetLayer: the wrapper is unwrapped so the data objects receive the
            // underlying layer object; a null newValue writes null.
            SetDataObjectPropertyValue(nameof(Layer), (object)newValue?.WrappedObject);
            OnPropertyChanged(nameof(Layer));
        }
        /// <summary>
        /// Unlike Layer, the stored value is cast directly to the wrapper type, so a stored value
        /// of another type throws InvalidCastException, while null passes through.
        /// </summary>
        private BaseWrapper<RT_PCB.TDimensionTextPosition> GetTextPosition() => DataObjectsInternal == null ? null : (BaseWrapper<RT_PCB.TDimensionTextPosition>)GetDataObjectPropertyValue(nameof(TextPosition));
        private void SetTextPosition(BaseWrapper<RT_PCB.TDimensionTextPosition> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextPosition), newValue);
            OnPropertyChanged(nameof(TextPosition));
        }

        /// <summary>
        /// Same direct cast as TextPosition, for the arrow position wrapper.
        /// </summary>
        private BaseWrapper<RT_PCB.TDimensionArrowPosition> GetArrowPosition() => DataObjectsInternal == null ? null : (BaseWrapper<RT_PCB.TDimensionArrowPosition>)GetDataObjectPropertyValue(nameof(ArrowPosition));
        private void SetArrowPosition(BaseWrapper<RT_PCB.TDimensionArrowPosition> newValue)
        {
            SetDataObjectPropertyValue(nameof(ArrowPosition), newValue);
            OnPropertyChanged(nameof(ArrowPosition));
        }

        /// <summary>
        /// Same numeric read path, for TextHeight.
        /// </summary>
        private SmartNumericValue<int>? GetTextHeight() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(TextHeight));
        private void SetTextHeight(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(TextHeight), newValue);
            OnPropertyChanged(nameof(TextHeight));
        }

        /// <summary>
        /// False when nothing is loaded; otherwise the stored value must unbox as bool.
        /// </summary>
        private bool GetUseTTFonts() => DataObjectsInternal == null ? default : (bool)GetDataObjectPropertyValue(nameof(UseTTFonts));
        private void SetUseTTFonts(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(UseTTFonts), newValue);
            OnPropertyChanged(nameof(UseTTFonts));
        }

        /// <summary>
        /// The default of StrokeFontStyle when nothing is loaded; otherwise unboxed from the stored
        /// value.
        /// </summary>
        private StrokeFontStyle GetStrokeFontStyle() => DataObjectsInternal == null ? default : (StrokeFontStyle)GetDataObjectPropertyValue(nameof(StrokeFontStyle));
        private void SetStrokeFontStyle(StrokeFontStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(StrokeFontStyle), newValue);
            OnPropertyChanged(nameof(StrokeFontStyle));
        }

        /// <summary>
        /// Same numeric read path, for TextLineWidth.
        /// </summary>
        private SmartNumericValue<int>? GetTextLineWidth() => DataObjectsInternal == null ? null : (SmartNumericValue<int>?)(int)GetDataObjectPropertyValue(nameof(TextLineWidth));
        private void SetTextLineWidth(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue(nameof(TextLineWidth), newValue);
            OnPropertyChanged(nameof(TextLineWidth));
        }

        /// <summary>
        /// Null when nothing is loaded; otherwise a direct cast to FontNameWrapper.
        /// </summary>
        private FontNameWrapper GetFontName() => DataObjectsInternal == null ? null : (FontNameWrapper)GetDataObjectPropertyValue(nameof(FontName));
        private void SetFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(FontName), newValue);
            OnPropertyChanged(nameof(FontName));
        }

        /// <summary>
        /// False when nothing is loaded; otherwise unboxed as bool.
        /// </summary>
        private bool GetBold() => DataObjectsInternal == null ? default : (bool)GetDataObjectPropertyValue(nameof(Bold));
        private void SetBold(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Bold), newValue);
            OnPropertyChanged(nameof(Bold));
        }

        /// <summary>
        /// False when nothing is loaded; otherwise unboxed as bool.
        /// </summary>
        private bool GetItalic() => DataObjectsInternal == null ? default : (bool)GetDataObjectPropertyValue(nameof(Italic));
        private void SetItalic(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Italic), newValue);
            OnPropertyChanged(nameof(Italic));
        }

        /// <summary>
        /// Null when nothing is loaded; otherwise a direct cast to the unit wrapper.
        /// </summary>
        private BaseWrapper<RT_PCB.TDimensionUnit> GetTextDimensionUnit() => DataObjectsInternal == null ? null : (BaseWrapper<RT_PCB.TDimensionUnit>)GetDataObjectPropertyValue(nameof(TextDimensionUnit));
        private void SetTextDimensionUnit(BaseWrapper<RT_PCB.TDimensionUnit> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextDimensionUnit), newValue);
            OnPropertyChanged(nameof(TextDimensionUnit));
        }

        /// <summary>
        /// Null when nothing is loaded; otherwise a direct cast to the string wrapper.
        /// </summary>
        private BaseWrapper<string> GetTextFormat() => DataObjectsInternal == null ? null : (BaseWrapper<string>)GetDataObjectPropertyValue(nameof(TextFormat));
        private void SetTextFormat(BaseWrapper<string> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextFormat), newValue);
            OnPropertyChanged(nameof(TextFormat));
        }

        /// <summary>
        /// Null when nothing is loaded; a stored null also comes back as null.
        /// </summary>
        private string GetTextPrefix() => DataObjectsInternal == null ? null : (string)GetDataObjectPropertyValue(nameof(TextPrefix));
        private void SetTextPrefix(string newValue)
        {
            SetDataObjectPropertyValue(nameof(TextPrefix), newValue);
            OnPropertyChanged(nameof(TextPrefix));
        }

        /// <summary>
        /// Same as TextPrefix, for the suffix.
        /// </summary>
        private string GetTextSuffix() => DataObjectsInternal == null ? null : (string)GetDataObjectPropertyValue(nameof(TextSuffix));
        private void SetTextSuffix(string newValue)
        {
            SetDataObjectPropertyValue(nameof(TextSuffix), newValue);
            OnPropertyChanged(nameof(TextSuffix));
        }

        /// <summary>
        /// Backs the read-only Sample property; null when nothing is loaded, otherwise the stored
        /// value cast to string.
        /// </summary>
        private string GetSample() => DataObjectsInternal == null ? null : (string)GetDataObjectPropertyValue(nameof(Sample));
    }
#nullable restore 
}
