/*
 * Adapts a PCB dimension object from the host API into bindable properties for an interactive
 * property editor. Getters read the dimension's state directly. Enumerated and text-format setters
 * run inside InvokeDomainMethod, and the remaining scalar setters go through CallDomainSetter;
 * each setter then raises a property-changed notification. Subclasses supply the choices for
 * units, text positions, arrow positions and text formats by overriding the virtual Get* methods,
 * which otherwise yield nothing. Initialize must run before the unit, position and arrow lists are
 * read, because those lists are only built there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using RT_PCB;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Base for concrete dimension data objects; text, arrow and extension-line settings are all
    /// read from and written to the wrapped IPCB_Dimension rather than cached here.
    /// </summary>
    public abstract class PcbDimensionDataObject : PcbGroupDataObject, IPcbTextDataObject, ITextDataObject, IPcbTextHeightDataObject
    {
        #region Fields

        /// <summary>
        /// Shared backing list for TextFormat and TextFormats; it is cleared and refilled in place,
        /// so any caller holding the list sees the refill.
        /// </summary>
        protected readonly WrapperList<BaseWrapper<String>> TextFormatsList = new WrapperList<BaseWrapper<String>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless form leaves the base without a parent object, so every ParentObject access
        /// fails until one is supplied by the base.
        /// </summary>
        public PcbDimensionDataObject()
        {

        }

        /// <summary>
        /// The dimension is stored by the base class and re-exposed below through the typed
        /// ParentObject properties.
        /// </summary>
        public PcbDimensionDataObject(IPCB_Dimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base property with a typed view; the as-cast yields null when the base parent
        /// is not an IPCB_Dimension.
        /// </summary>
        protected new IPCB_Dimension ParentObject
        {
            get
            {
                return base.ParentObject as IPCB_Dimension;
            }
        }

        /// <summary>
        /// Null when the dimension does not also implement IPCB_Dimension2, in which case
        /// InvokeDomainMethod skips the forced state change.
        /// </summary>
        protected IPCB_Dimension2 ParentObject2
        {
            get
            {
                return ParentObject as IPCB_Dimension2;
            }
        }

        #endregion

        #region IPcbDimensionDataObject Members

        #region Dimension Units

        /// <summary>
        /// Matches the dimension's current unit against the list built by Initialize; returns
        /// whatever FindWrapper gives when the unit is not among the offered choices.
        /// </summary>
        public BaseWrapper<TDimensionUnit> TextDimensionUnit
        {
            get
            {
                return DimensionUnit.FindWrapper(TextDimensionUnits, ParentObject.GetState_TextDimensionUnit());
            }
            set
            {
                //if the newValue is null, then the value didn't change so ther's no need to call the State setter
                if (value == null)
                {
                    return;
                }

                // Goes through SetTextDimensionUnit, not the raw setter, so the text format is
                // re-validated against the new unit.
                InvokeDomainMethod(() => SetTextDimensionUnit(value.WrappedObject));

                OnPropertyChanged("TextDimensionUnit");
            }
        }

        public TDimensionUnit GetDimensionUnit()
        {
            return ParentObject.GetState_TextDimensionUnit();
        }

        /// <summary>
        /// Same domain path as the TextDimensionUnit setter, including the format reset, but raises
        /// no property-changed notification.
        /// </summary>
        public void SetDimensionUnit(TDimensionUnit dimensionUnit)
        {
            InvokeDomainMethod(() => SetTextDimensionUnit(dimensionUnit));
        }

        /// <summary>
        /// Null until Initialize runs; filled once from GetDimensionUnits and not refreshed
        /// afterwards.
        /// </summary>
        public WrapperList<BaseWrapper<TDimensionUnit>> TextDimensionUnits { get; private set; }

        #endregion

        #region Text format

        /// <summary>
        /// Resolves the current format to one of the offered wrappers, falling back to the default
        /// format's wrapper.
        /// </summary>
        public virtual BaseWrapper<String> TextFormat
        {
            get
            {
                // Lazy fill: the list is only built here if nothing else has populated it yet.
                if (!TextFormatsList.Any())
                    UpdateTextFormats();

                // A null format from the dimension is compared as an empty string; if neither the
                // current nor the default format is in the list, the result is null.
                return DimensionTextFormat.FindWrapper(TextFormatsList, ParentObject.GetState_TextFormat() ?? string.Empty)
                    ?? DimensionTextFormat.FindWrapper(TextFormatsList, GetDefaultTextFormat());
            }
            set
            {
                //if the newValue is null, then the value didn't change so ther's no need to call the State setter
                if (value == null)
                {
                    return;
                }

                // No list check is made here, so a format absent from TextFormats can be written
                // and the getter will then fall back to the default.
                InvokeDomainMethod(() => ParentObject.SetState_TextFormat(value.WrappedObject));

                OnPropertyChanged("TextFormat");
            }
        }

        /// <summary>
        /// Writes the string unchecked through InvokeDomainMethod with no null guard and no change
        /// notification.
        /// </summary>
        public virtual void SetTextFormat(string value)
        {
            InvokeDomainMethod(() => ParentObject.SetState_TextFormat(value));
        }

        /// <summary>
        /// Rebuilds the shared list on every read, so the choices always reflect the current
        /// GetTextFormats result, for example after a unit change.
        /// </summary>
        public WrapperList<BaseWrapper<String>> TextFormats
        {
            get
            {
                UpdateTextFormats();
                return TextFormatsList;
            }
        }
        #endregion

        #region Text Position

        /// <summary>
        /// Lookup against the list built by Initialize; the result depends on FindWrapper when the
        /// current position is not offered.
        /// </summary>
        public BaseWrapper<TDimensionTextPosition> TextPosition
        {
            get
            {
                return DimensionTextPosition.FindWrapper(TextPositions, ParentObject.GetState_TextPosition());
            }
            set
            {
                //if the newValue is null, then the value didn't change so ther's no need to call the State setter
                if (value == null)
                {
                    return;
                }

                // Runs inside InvokeDomainMethod, so the forced state change on IPCB_Dimension2
                // follows the write.
                InvokeDomainMethod(() => ParentObject.SetState_TextPosition(value.WrappedObject));

                OnPropertyChanged("TextPosition");
            }
        }


        /// <summary>
        /// Unlike the TextPosition setter, this writes straight to the dimension, outside
        /// InvokeDomainMethod and without a change notification.
        /// </summary>
        public void SetTextPosition(TDimensionTextPosition value)
        {
            ParentObject.SetState_TextPosition(value);
        }

        /// <summary>
        /// Null until Initialize runs; filled once from GetTextPositions.
        /// </summary>
        public WrapperList<BaseWrapper<TDimensionTextPosition>> TextPositions { get; private set; }

        #endregion

        #region Arrow Position

        public BaseWrapper<TDimensionArrowPosition> ArrowPosition
        {
            get
            {
                // Lookup against ArrowPositions, which Initialize fills once from
                // GetArrowPositions.
                return DimensionArrowPosition.FindWrapper(ArrowPositions, ParentObject.GetState_ArrowPosition());
            }
            set
            {
                //if the newValue is null, then the value didn't change so ther's no need to call the State setter
                if (value == null)
                {
                    return;
                }

                InvokeDomainMethod(() => ParentObject.SetState_ArrowPosition(value.WrappedObject));

                OnPropertyChanged("ArrowPosition");
            }
        }

        /// <summary>
        /// Writes directly to the dimension, bypassing InvokeDomainMethod and the ArrowPosition
        /// change notification.
        /// </summary>
        public void SetArrowPosition(TDimensionArrowPosition value)
        {
            ParentObject.SetState_ArrowPosition(value);
        }

        public WrapperList<BaseWrapper<TDimensionArrowPosition>> ArrowPositions { get; private set; }
        #endregion

        #region Sample
        /// <summary>
        /// Read-only preview text computed by the subclass on each read; empty unless
        /// GetFormattedTextSample is overridden.
        /// </summary>
        public String Sample
        {
            get
            {
                return GetFormattedTextSample();
            }
        }
        #endregion

        #region TextGap
        public int TextGap
        {
            get
            {
                return GetTextGap();
            }
            set
            {
                SetTextGap(value);
            }
        }
        #endregion

        #region TextHeight
        public int TextHeight
        {
            get
            {
                return GetTextHeight();
            }
            set
            {
                SetTextHeight(value);
            }
        }
        #endregion

        #region UseTTFonts
        public bool UseTTFonts
        {
            get
            {
                return GetUseTTFonts();
            }
            set
            {
                SetUseTTFonts(value);
            }
        }
        #endregion

        #region TextFont
        public int TextFont
        {
            get
            {
                return GetTextFont();
            }
            set
            {
                SetTextFont(value);
            }
        }
        #endregion

        #region TextLineWidth
        public int TextLineWidth
        {
            get
            {
                return GetTextLineWidth();
            }
            set
            {
                SetTextLineWidth(value);
            }
        }
        #endregion

        #region Bold
        public bool Bold
        {
            get
            {
                return GetBold();
            }
            set
            {
                SetBold(value);
            }
        }
        #endregion

        #region Italic
        public bool Italic
        {
            get
            {
                return GetItalic();
            }
            set
            {
                SetItalic(value);
            }
        }
        #endregion

        #region TextPrecision
        public int TextPrecision
        {
            get
            {
                return GetTextPrecision();
            }
            set
            {
                SetTextPrecision(value);
            }
        }
        #endregion

        #region TextPrefix
        public string TextPrefix
        {
            get
            {
                return GetTextPrefix();
            }
            set
            {
                SetTextPrefix(value);
            }
        }
        #endregion

        #region TextSuffix
        public string TextSuffix
        {
            get
            {
                return GetTextSuffix();
            }
            set
            {
                SetTextSuffix(value);
            }
        }
        #endregion

        #region FontName
        public FontNameWrapper FontName
        {
            get
            {
                return GetFontName();
            }
            set
            {
                SetFontName(value);
            }
        }

        /// <summary>
        /// Derived from UseTTFonts through DimensionTextKind, so it tracks the stored flag rather
        /// than the font name.
        /// </summary>
        public bool IsTrueTypeFont
        {
            get
            {
                return DimensionTextKind == PcbDimensionTextKind.TrueType;
            }
        }

        /// <summary>
        /// Maps between the generic text kind and the dimension kind; for example, setting TrueType
        /// sets DimensionTextKind to TrueType, which stores UseTTFonts as true and raises the
        /// UseTTFonts notification.
        /// </summary>
        public TTextKind TextKind
        {
            get { return IsTrueTypeFont ? TTextKind.TrueType : TTextKind.Stroke; }
            set { DimensionTextKind = (value == TTextKind.TrueType) ? PcbDimensionTextKind.TrueType : PcbDimensionTextKind.Stroke; }
        }

        public string FontNameStr
        {
            get { return ParentObject.GetState_FontName(); }
            // Raises FontName, not FontNameStr, so bindings to the FontName wrapper refresh after
            // a string write.
            set
            {
                CallDomainSetter<string>(
                        val => ParentObject.SetState_FontName(val), value);
                OnPropertyChanged("FontName");
            }
        }

        /// <summary>
        /// Reinterprets the stored TextFont integer as a stroke font style; the setter casts back
        /// and goes through the TextFont setter and its notification.
        /// </summary>
        public StrokeFontStyle StrokeFontStyle
        {
            get { return (StrokeFontStyle)TextFont; }
            set
            {
                TextFont = (int)value;
            }
        }

        /// <summary>
        /// Alias for TextLineWidth that subclasses can override; both read and write the same
        /// dimension state.
        /// </summary>
        public virtual int Width
        {
            get { return TextLineWidth; }
            set { TextLineWidth = value; }
        }

        /// <summary>
        /// Any kind other than TrueType is treated as Stroke when written.
        /// </summary>
        public PcbDimensionTextKind DimensionTextKind
        {
            get
            {
                return UseTTFonts ? PcbDimensionTextKind.TrueType : PcbDimensionTextKind.Stroke;
            }
            set
            {
                UseTTFonts = value == PcbDimensionTextKind.TrueType;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds a fresh wrapper on every read, so no wrapper instance is shared between reads.
        /// </summary>
        private FontNameWrapper GetFontName()
        {
            return new FontNameWrapper(ParentObject.GetState_FontName());
        }

        /// <summary>
        /// Dereferences newValue without a null check, unlike the enumerated setters above, then
        /// casts the wrapped value to string for the dimension.
        /// </summary>
        private void SetFontName(FontNameWrapper newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_FontName((string)val), newValue.WrappedObject);
            OnPropertyChanged("FontName");
        }

        /// <summary>
        /// Default yields no units; subclasses override to offer the units valid for their
        /// dimension type.
        /// </summary>
        protected virtual IEnumerable<BaseWrapper<TDimensionUnit>> GetDimensionUnits()
        {
            return Enumerable.Empty<BaseWrapper<TDimensionUnit>>();
        }

        protected virtual IEnumerable<BaseWrapper<TDimensionTextPosition>> GetTextPositions()
        {
            return Enumerable.Empty<BaseWrapper<TDimensionTextPosition>>();
        }

        protected virtual IEnumerable<BaseWrapper<TDimensionArrowPosition>> GetArrowPositions()
        {
            return Enumerable.Empty<BaseWrapper<TDimensionArrowPosition>>();
        }

        /// <summary>
        /// Called by UpdateTextFormats each time the format list is rebuilt, so an override may
        /// return different formats depending on current state such as the unit.
        /// </summary>
        protected virtual IEnumerable<BaseWrapper<String>> GetTextFormats()
        {
            return Enumerable.Empty<BaseWrapper<String>>();
        }

        /// <summary>
        /// Fallback format used by the TextFormat getter and by SetTextDimensionUnit when the
        /// current format is no longer offered.
        /// </summary>
        protected virtual String GetDefaultTextFormat()
        {
            return String.Empty;
        }

        protected virtual String GetFormattedTextSample()
        {
            return String.Empty;
        }

        /// <summary>
        /// Order matters: the unit is written first so the rebuilt format list reflects it, and
        /// only then is the current format checked against that list.
        /// </summary>
        private void SetTextDimensionUnit(TDimensionUnit dimensionUnit)
        {
            ParentObject.SetState_TextDimensionUnit(dimensionUnit);

            UpdateTextFormats();
            // If the stored format does not appear among the new unit's formats, it is replaced by
            // the subclass default so the dimension never keeps a format the editor cannot show.
            if (DimensionTextFormat.FindWrapper(TextFormatsList, ParentObject.GetState_TextFormat()) == null)
            {
                ParentObject.SetState_TextFormat(GetDefaultTextFormat());
            }
        }

        /// <summary>
        /// Clears and refills in place so existing references to TextFormatsList stay valid; with
        /// an empty GetTextFormats result the list ends up empty.
        /// </summary>
        public void UpdateTextFormats()
        {
            TextFormatsList.Clear();

            foreach (BaseWrapper<String> textFormat in GetTextFormats())
                TextFormatsList.Add(textFormat);
        }

        /// <summary>
        /// Builds the three fixed choice lists once; the text formats are not built here but on
        /// demand because they can change with the unit.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            TextDimensionUnits = new WrapperList<BaseWrapper<TDimensionUnit>>(GetDimensionUnits());

            TextPositions = new WrapperList<BaseWrapper<TDimensionTextPosition>>(GetTextPositions());

            ArrowPositions = new WrapperList<BaseWrapper<TDimensionArrowPosition>>(GetArrowPositions());
        }
        #endregion

        #region IDataObject members
        /// <summary>
        /// Wraps every domain action so that, after it runs, a dimension supporting IPCB_Dimension2
        /// is forced to register the state change; the action and the force run together inside the
        /// base invocation.
        /// </summary>
        public override void InvokeDomainMethod(Action method)
        {
            base.InvokeDomainMethod(() =>
            {
                method.Invoke();
                // Skipped when ParentObject2 is null, that is when the dimension lacks
                // IPCB_Dimension2.
                ParentObject2?.State_ForceChange();
            });
        }
        #endregion

        #endregion

        #region ArrowLineWidth
        /// <summary>
        /// Arrow and extension-line properties below pass straight through to the dimension's
        /// stored values via the private GetSet helpers.
        /// </summary>
        public int ArrowLineWidth
        {
            get
            {
                return GetArrowLineWidth();
            }
            set
            {
                SetArrowLineWidth(value);
            }
        }
        #endregion

        #region ArrowSize
        public int ArrowSize
        {
            get
            {
                return GetArrowSize();
            }
            set
            {
                SetArrowSize(value);
            }
        }
        #endregion

        #region ArrowLength
        public int ArrowLength
        {
            get
            {
                return GetArrowLength();
            }
            set
            {
                SetArrowLength(value);
            }
        }
        #endregion

        #region ExtensionLineWidth
        public int ExtensionLineWidth
        {
            get
            {
                return GetExtensionLineWidth();
            }
            set
            {
                SetExtensionLineWidth(value);
            }
        }
        #endregion

        #region ExtensionPickGap
        public int ExtensionPickGap
        {
            get
            {
                return GetExtensionPickGap();
            }
            set
            {
                SetExtensionPickGap(value);
            }
        }
        #endregion

        #region ExtensionOffset
        public int ExtensionOffset
        {
            get
            {
                return GetExtensionOffset();
            }
            set
            {
                SetExtensionOffset(value);
            }
        }
        #endregion

        #region GetSet

        /// <summary>
        /// Each getter and setter pair below reads with GetState_* and writes with
        /// CallDomainSetter, then raises the notification named after the public property.
        /// </summary>
        private int GetArrowLineWidth()
        {
            return ParentObject.GetState_ArrowLineWidth();
        }

        private void SetArrowLineWidth(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_ArrowLineWidth(val), newValue);
            OnPropertyChanged("ArrowLineWidth");
        }

        private int GetArrowSize()
        {
            return ParentObject.GetState_ArrowSize();
        }

        private void SetArrowSize(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_ArrowSize(val), newValue);
            OnPropertyChanged("ArrowSize");
        }

        private int GetArrowLength()
        {
            return ParentObject.GetState_ArrowLength();
        }

        private void SetArrowLength(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_ArrowLength(val), newValue);
            OnPropertyChanged("ArrowLength");
        }

        private int GetExtensionLineWidth()
        {
            return ParentObject.GetState_ExtensionLineWidth();
        }

        private void SetExtensionLineWidth(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_ExtensionLineWidth(val), newValue);
            OnPropertyChanged("ExtensionLineWidth");
        }

        private int GetExtensionPickGap()
        {
            return ParentObject.GetState_ExtensionPickGap();
        }

        private void SetExtensionPickGap(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_ExtensionPickGap(val), newValue);
            OnPropertyChanged("ExtensionPickGap");
        }

        private int GetExtensionOffset()
        {
            return ParentObject.GetState_ExtensionOffset();
        }

        private void SetExtensionOffset(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_ExtensionOffset(val), newValue);
            OnPropertyChanged("ExtensionOffset");
        }

        private int GetTextGap()
        {
            return ParentObject.GetState_TextGap();
        }

        private void SetTextGap(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_TextGap(val), newValue);
            OnPropertyChanged("TextGap");
        }

        private int GetTextHeight()
        {
            return ParentObject.GetState_TextHeight();
        }

        private void SetTextHeight(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_TextHeight(val), newValue);
            OnPropertyChanged("TextHeight");
        }

        private bool GetUseTTFonts()
        {
            return ParentObject.GetState_UseTTFonts();
        }

        /// <summary>
        /// Also drives DimensionTextKind, TextKind and IsTrueTypeFont, but only the UseTTFonts
        /// notification is raised, so bindings to those derived properties are not told of the
        /// change.
        /// </summary>
        private void SetUseTTFonts(bool newValue)
        {
            CallDomainSetter<bool>(
                    val => ParentObject.SetState_UseTTFonts(val), newValue);
            OnPropertyChanged("UseTTFonts");
        }

        private int GetTextFont()
        {
            return ParentObject.GetState_TextFont();
        }

        /// <summary>
        /// StrokeFontStyle writes through here, so its changes appear as TextFont notifications.
        /// </summary>
        private void SetTextFont(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_TextFont(val), newValue);
            OnPropertyChanged("TextFont");
        }

        private int GetTextLineWidth()
        {
            return ParentObject.GetState_TextLineWidth();
        }

        /// <summary>
        /// Width writes through here, so a Width change is reported as TextLineWidth.
        /// </summary>
        private void SetTextLineWidth(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_TextLineWidth(val), newValue);
            OnPropertyChanged("TextLineWidth");
        }

        private bool GetBold()
        {
            return ParentObject.GetState_Bold();
        }

        private void SetBold(bool newValue)
        {
            CallDomainSetter<bool>(
                    val => ParentObject.SetState_Bold(val), newValue);
            OnPropertyChanged("Bold");
        }

        private bool GetItalic()
        {
            return ParentObject.GetState_Italic();
        }

        private void SetItalic(bool newValue)
        {
            CallDomainSetter<bool>(
                    val => ParentObject.SetState_Italic(val), newValue);
            OnPropertyChanged("Italic");
        }

        private int GetTextPrecision()
        {
            return ParentObject.GetState_TextPrecision();
        }

        private void SetTextPrecision(int newValue)
        {
            CallDomainSetter<int>(
                    val => ParentObject.SetState_TextPrecision(val), newValue);
            OnPropertyChanged("TextPrecision");
        }

        private string GetTextPrefix()
        {
            return ParentObject.GetState_TextPrefix();
        }

        /// <summary>
        /// The prefix string is passed to the dimension as given, null included.
        /// </summary>
        private void SetTextPrefix(string newValue)
        {
            CallDomainSetter<string>(
                    val => ParentObject.SetState_TextPrefix(val), newValue);
            OnPropertyChanged("TextPrefix");
        }

        private string GetTextSuffix()
        {
            return ParentObject.GetState_TextSuffix();
        }

        /// <summary>
        /// The suffix string is passed to the dimension as given, null included.
        /// </summary>
        private void SetTextSuffix(string newValue)
        {
            CallDomainSetter<string>(
                    val => ParentObject.SetState_TextSuffix(val), newValue);
            OnPropertyChanged("TextSuffix");
        }
        #endregion

    }
}
