/*
 * Exposes a PCB drill table's properties to an interactive property editor by wrapping an
 * IPCB_DrillTableSU object. Getters read state from the wrapped table or from its UseFont text
 * object. Setters write through CallDomainSetter or InvokeDomainMethod and then raise
 * OnPropertyChanged. InvokeDomainMethod is overridden so that each action passed to it is followed
 * by Invalidate, which refreshes the smart union unless the object is a primitive-defaults
 * template. A layer pair selection combines a TDrillTableStyle with an index and is carried in a
 * PcbDrillTableDrillLayerPairWrapper. The Columns wrapper is built at construction and released on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using System.ComponentModel.Composition;
using RT_PCB;
using TUnit = RT_PCB.TUnit;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Defines the data object for Pcb drill table
    /// </summary>
    [Export(typeof(IDataObject))]
    public class PcbDrillTableDataObject : PcbPrimitiveDataObject, IPcbTextTableDataObject, IPcbUnitsDataObject
    {
        #region Constructor

        /// <summary>
        /// Default constructor. Required for dependency injection.
        /// </summary>
        public PcbDrillTableDataObject()
        {
            // OnCreating builds Columns only when ParentObject is non-null, so if no parent is set
            // at this point Columns stays null and GetColumns returns null.
            OnCreating();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PcbDrillTableDataObject"/> class.
        /// </summary>
        /// <param name="parentObject">The contained undelrying object</param>
        /// <param name="DataObjectHelper">An optional (injected) data object helper</param>
        public PcbDrillTableDataObject(PCBInterfaces.IPCB_DrillTableSU parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            // The base constructor runs first, so ParentObject is already available when
            // OnCreating builds the Columns wrapper.
            OnCreating();
        }
        #endregion

        /// <summary>
        /// Gets the currently defined columns for this drill table
        /// </summary>
        public PcbDrillTableColumnsWrapper Columns { get; private set; }

        /// <summary>
        /// Gets the underlying columns (also called list of records) for this drill table
        /// </summary>
        /// <returns>Wrapped object</returns>
        public PCBInterfaces.IPCB_DrillTableColumns GetColumns()
        {
            // Returns null when Columns was never created or after Dispose has cleared it.
            return Columns?.WrappedObject;
        }

        /// <inheritdoc />
        public StrokeFontStyle FontId
        {
            get { return GetFontId(); }
            set { SetFontId(value); }
        }

        /// <inheritdoc />
        public int X
        {
            // The stored X1 location is converted for display by TranslateXCoordForGet, and SetX1
            // applies the inverse conversion when writing.
            get { return TranslateXCoordForGet(ParentObject.GetState_X1Location()); }
            set
            {
                // Going through the overridden InvokeDomainMethod means Invalidate refreshes the
                // table after the move.
                InvokeDomainMethod(() => SetX1(value));
                OnPropertyChanged(nameof(X));
            }
        }

        /// <inheritdoc />
        public int Y
        {
            get { return TranslateYCoordForGet(ParentObject.GetState_Y1Location()); }
            set
            {
                InvokeDomainMethod(() => SetY1(value));
                OnPropertyChanged(nameof(Y));
            }
        }

        /// <inheritdoc />
        public FontNameWrapper FontName
        {
            get { return GetFontName(); }
            set { SetFontName(value); }
        }

        /// <inheritdoc />
        public bool IsTrueTypeFont
        {
            // Derived value with no setter of its own; change it through TextKind.
            get { return TextKind == TTextKind.TrueType; }
        }

        /// <inheritdoc />
        public StrokeFontStyle StrokeFontStyle
        {
            // Alias of FontId, so both read and write the same UseFont FontID.
            get { return FontId; }
            set { FontId = value; }
        }

        /// <inheritdoc />
        public int Width
        {
            // Alias of TextWidth, which stores into the UseFont width.
            get { return TextWidth; }
            set { TextWidth = value; }
        }

        /// <inheritdoc />
        public string FontNameStr
        {
            get { return ParentObject.GetState_UseFont().GetState_FontName(); }
            set
            {
                // Raises the change for FontName rather than FontNameStr, since both read the same
                // font name from UseFont.
                CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_FontName(val), value);
                OnPropertyChanged(nameof(FontName));
            }
        }

        /// <inheritdoc />
        public PrecisionWrapper ImperialPrec
        {
            get { return GetImperialPrec(); }
            set { SetImperialPrec(value); }
        }

        /// <inheritdoc />
        public PrecisionWrapper MetricPrec
        {
            get { return GetMetricPrec(); }
            set { SetMetricPrec(value); }
        }

        /// <summary>
        /// Gets or sets the drill layer pairs collection for the drill table
        /// </summary>
        public PcbDrillTableDrillLayerPairWrapper DrillLayerPairs
        {
            get { return GetCurrentLayerPair(); }
            set
            {
                // A null value is ignored: no state is written and no change notification is
                // raised.
                if (value == null)
                {
                    return;
                }

                // Uses the private wrapper overload, so the style and the index are both written
                // before Invalidate refreshes the table.
                InvokeDomainMethod(() => SetDrillLayerPairs(value));
                OnPropertyChanged(nameof(DrillLayerPairs));
            }
        }

        /// <summary>
        /// Gets the available layer pairs for the current board
        /// </summary>
        public IEnumerable<PcbDrillTableDrillLayerPairWrapper> GetAllDrillLayerPairs()
        {
            // Two fixed style-only entries come first, then one entry per board layer pair.
            // Example: a board with 3 pairs yields 5 wrappers (through holes, blind/buried, then
            // indexes 0, 1 and 2). The iterator is lazy, so the board is read when the sequence is
            // enumerated.
            yield return new PcbDrillTableDrillLayerPairWrapper(TDrillTableStyle.DrillPairs_Through_Holes);
            yield return new PcbDrillTableDrillLayerPairWrapper(TDrillTableStyle.DrillPairs_Blind_Buried);

            // With no board the count is -1, the loop body never runs and only the two fixed
            // entries are yielded.
            var pairCount = Board?.GetState_DrillLayerPairsCount() ?? -1;
            for (int i = 0; i < pairCount; i++)
            {
                // i is never negative here, so GetLayerPairWrapper always builds an index-based
                // wrapper with the board's description.
                yield return GetLayerPairWrapper(i);
            }
        }

        /// <summary>
        /// Gets the total number of drill layer pairs of the current board
        /// </summary>
        /// <returns>Requested count</returns>
        public int GetDrillLayersPairsCount()
        {
            // Returns -1 when there is no board, which distinguishes that case from a board with
            // zero pairs.
            return Board?.GetState_DrillLayerPairsCount() ?? -1;
        }

        /// <summary>
        /// Gets the description of the requested drill layer pair for the current board
        /// </summary>
        /// <param name="layerPairIndex">Requested one</param>
        /// <returns>Requested value</returns>
        public string GetDrillLayerPairDescription(int layerPairIndex)
        {
            // Returns an empty string when there is no board or when the layer pair lookup yields
            // null.
            return Board?.GetState_LayerPair(layerPairIndex)?.GetState_Description() ?? string.Empty;
        }

        /// <summary>
        /// Gets the currently configured <see cref="TDrillTableStyle"/> for this drill table
        /// </summary>
        /// <returns>Requested value</returns>
        public TDrillTableStyle GetCurrentDrillTableStyle()
        {
            // Falls back to the enum's zero value when there is no parent object.
            return ParentObject?.GetState_DrillTableStyle() ?? default;
        }

        /// <summary>
        /// Gets the currently configured drill layer pairs index for this drill table
        /// </summary>
        /// <returns>Requested value. -1 if no specific pair is set</returns>
        public int GetCurrentLayerPairIndex()
        {
            // Falls back to -1, the same value used for "no specific pair", when there is no
            // parent object.
            return ParentObject?.GetState_LayerPairIndex() ?? -1;
        }

        /// <summary>
        /// Sets the two parts of the <see cref="DrillLayerPairs"/> state of the wrapped object
        /// </summary>
        /// <param name="drillTableStyle"><see cref="PcbDrillTableDrillLayerPairWrapper.DrillTableStyle"/></param>
        /// <param name="layerPairIndex"><see cref="PcbDrillTableDrillLayerPairWrapper.LayerPairIndex"/></param>
        public void SetDrillLayerPairs(TDrillTableStyle drillTableStyle, int layerPairIndex)
        {
            // Writes directly without InvokeDomainMethod, so it raises no Invalidate refresh and
            // no DrillLayerPairs change notification. The style is set before the index, the same
            // order used by the private overload.
            ParentObject.SetState_DrillTableStyle(drillTableStyle);
            ParentObject.SetState_LayerPairIndex(layerPairIndex);
        }

        /// <inheritdoc />
        public override void Invalidate()
        {
            // Templates hold default values only, so they skip the Refresh that rebuilds the table
            // content; for real tables the cast yields null, and the refresh is skipped, when the
            // parent is not a smart union object.
            if (IsPrimitiveDefaults)
            {
                // No required for templates
                return;
            }

            // Since the drill table is a so called "Smart Union", after it has been changed, 
            // the rest of it, i.e. the actual content of the table, has not been changed yet.
            (ParentObject as IPCB_SmartUnionObject)?.Refresh();
        }

        /// <summary>
        /// Configure drill symbols (since IPCB_SmartUnionObject API has been used)
        /// </summary>
        public void ConfigureDrillSymbols()
        {
            // Wrapped in InvokeDomainMethod, so Invalidate refreshes the table content after the
            // symbols are configured.
            InvokeDomainMethod(() => 
            {
                ParentObject.ConfigureDrillSymbols();
            });
        }

        /// <summary>
        /// Configure drill table (since IPCB_SmartUnionObject API has been used)
        /// </summary>
        public void ConfigureDrillTable()
        {
            // As with ConfigureDrillSymbols, the override adds an Invalidate call after the
            // configuration.
            InvokeDomainMethod(() =>
            {
                ParentObject.ConfigureDrillTable();
            });
        }

        /// <inheritdoc />
        public override void InvokeDomainMethod(Action method)
        {
            // Each action passed here, including those from X, Y, DrillLayerPairs and both
            // Configure methods, runs inside the base call and is followed by Invalidate. If the
            // action throws, Invalidate is not reached.
            base.InvokeDomainMethod(() =>
            {
                method();
                Invalidate();
            });
        }

        /// <summary>
        /// Gets the integer representation of <see cref="MetricPrec"/>
        /// </summary>
        /// <returns>Requested value</returns>
        public int GetRawMetricPrec()
        {
            // The raw getters and setters call the parent directly, without CallDomainSetter or
            // change notifications.
            return ParentObject.GetState_MetricPrec();
        }

        /// <summary>
        /// Gets the integer representation of <see cref="ImperialPrec"/>
        /// </summary>
        /// <returns>Requested value</returns>
        public int GetRawImperialPrec()
        {
            return ParentObject.GetState_ImperialPrec();
        }

        /// <summary>
        /// Sets the integer representation of <see cref="ImperialPrec"/>
        /// </summary>
        public void SetRawImperialPrec(int value)
        {
            // A direct write: ImperialPrec listeners are not notified and the table is not
            // invalidated.
            ParentObject.SetState_ImperialPrec(value);
        }

        /// <summary>
        /// Sets the integer representation of <see cref="MetricPrec"/>
        /// </summary>
        public void SetRawMetricPrec(int value)
        {
            ParentObject.SetState_MetricPrec(value);
        }

        /// <summary>
        /// Dispose managed and unmanaged objects.
        /// </summary>
        /// <param name="disposing">
        /// True if managed objects should be disposed in addition to unmanaged objects; otherwise false if only unmanaged objects should be disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Columns is disposed and cleared whatever the disposing flag is, and before the base
            // dispose runs.
            Columns?.Dispose();
            Columns = null;
            base.Dispose(disposing);
        }

        private void SetX1(int value)
        {
            // Passing the current Y1 unchanged moves the table along X only. Y is given as the
            // stored value, which is already in internal coordinates, so only X goes through
            // TranslateXCoordForSet.
            ParentObject.MoveToXY(TranslateXCoordForSet(value), ParentObject.GetState_Y1Location());
        }

        private void SetY1(int value)
        {
            // The mirror of SetX1: X1 is kept as stored, and only the new Y is translated.
            ParentObject.MoveToXY(ParentObject.GetState_X1Location(), TranslateYCoordForSet(value));
        }

        private void SetDrillLayerPairs(PcbDrillTableDrillLayerPairWrapper value)
        {
            // The style is written before the index, matching the public SetDrillLayerPairs
            // overload.
            ParentObject.SetState_DrillTableStyle(value.DrillTableStyle);
            ParentObject.SetState_LayerPairIndex(value.LayerPairIndex);
        }

        private PcbDrillTableDrillLayerPairWrapper GetCurrentLayerPair()
        {
            // Styles other than DefinedByLayerPairs carry no index, so the wrapper holds the style
            // alone. Otherwise the stored index decides: index 2 gives a wrapper with index 2 and
            // that pair's board description, and index -1 gives a DefinedByLayerPairs style-only
            // wrapper.
            if (ParentObject.GetState_DrillTableStyle() != TDrillTableStyle.DrillPairs_DefinedByLayerPairs)
            {
                return new PcbDrillTableDrillLayerPairWrapper(ParentObject.GetState_DrillTableStyle());
            }

            return GetLayerPairWrapper(ParentObject.GetState_LayerPairIndex());
        }

        private PcbDrillTableDrillLayerPairWrapper GetLayerPairWrapper(int layerPairIndex)
        {
            // A negative index means no specific pair is chosen, so the wrapper carries only the
            // DefinedByLayerPairs style.
            if (layerPairIndex < 0)
            {
                return new PcbDrillTableDrillLayerPairWrapper(TDrillTableStyle.DrillPairs_DefinedByLayerPairs);
            }

            // The description is empty when there is no board or the board returns no pair for
            // this index.
            return new PcbDrillTableDrillLayerPairWrapper(layerPairIndex, Board?.GetState_LayerPair(layerPairIndex)?.GetState_Description() ?? string.Empty);
        }

        private StrokeFontStyle GetFontId()
        {
            // The integer font ID is cast to the enum with no range check, so an unlisted value
            // passes through as an unnamed enum value.
            return (StrokeFontStyle)ParentObject.GetState_UseFont().GetState_FontID();
        }

        private void SetFontId(StrokeFontStyle newValue)
        {
            // The enum is cast back to its integer value for the underlying font object.
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_FontID((int)val), newValue);
            OnPropertyChanged(nameof(FontId));
        }

        private FontNameWrapper GetFontName()
        {
            var str = ParentObject.GetState_UseFont().GetState_FontName();
            return new FontNameWrapper(str);
        }

        private void SetFontName(FontNameWrapper newValue)
        {
            // The wrapped value is unwrapped and cast to string, so a null wrapper throws before
            // the setter runs.
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_FontName((string)val), newValue.WrappedObject);
            OnPropertyChanged(nameof(FontName));
        }

        private PrecisionWrapper GetImperialPrec()
        {
            var precision = ParentObject.GetState_ImperialPrec();
            return new PrecisionWrapper(precision);
        }

        private void SetImperialPrec(PrecisionWrapper newValue)
        {
            // The integer held by the PrecisionWrapper is written, and the notification uses the
            // wrapper property's name.
            CallDomainSetter(val => ParentObject.SetState_ImperialPrec(val), newValue.WrappedObject);
            OnPropertyChanged(nameof(ImperialPrec));
        }

        private PrecisionWrapper GetMetricPrec()
        {
            var precision = ParentObject.GetState_MetricPrec();
            return new PrecisionWrapper(precision);
        }

        private void SetMetricPrec(PrecisionWrapper newValue)
        {
            // Same pattern as SetImperialPrec, applied to the metric precision.
            CallDomainSetter(val => ParentObject.SetState_MetricPrec(val), newValue.WrappedObject);
            OnPropertyChanged(nameof(MetricPrec));
        }

        #region IPcbUnitsDataObject

        /// <inheritdoc />
        public TUnit Units { get => PrimaryUnits; set => PrimaryUnits = value; }

        #endregion

        /// <summary>
        /// Called from both constructors, after ParentObject is available, to build the Columns
        /// wrapper.
        /// </summary>
        private void OnCreating()
        {
            if (ParentObject != null)
            {
                // The wrapper receives this data object together with the table's column list.
                Columns = new PcbDrillTableColumnsWrapper(ParentObject.GetState_Columns(), this);
            }
        }

        /// <summary>
        /// Gets the underlying PCB object
        /// </summary>
        protected new PCBInterfaces.IPCB_DrillTableSU ParentObject
        {
            // Hides the base property with a typed view; the as cast yields null when the base
            // parent is not a drill table.
            get { return base.ParentObject as PCBInterfaces.IPCB_DrillTableSU; }
        }

        /// <summary>
        /// Gets the id of the contained object
        /// </summary>
        public override int ObjectId
        {
            // A constant value, the same for every instance of this data object.
            get { return 1094; }
        }

        #region IPcbTextTableDataObject

        /// <inheritdoc />
        public double Rotation
        {
            get { return GetRotation(); }
            set { SetRotation(value); }
        }

        /// <inheritdoc />
        public TTextKind TextKind
        {
            get { return GetTextKind(); }
            set { SetTextKind(value); }
        }

        /// <inheritdoc />
        public IPCB_Text UseFont
        {
            // Read-only. Most text-related properties below read and write through this UseFont
            // object rather than the table itself.
            get { return GetUseFont(); }
        }

        /// <inheritdoc />
        public int TextHeight
        {
            // Text height is stored as the UseFont size.
            get { return GetTextHeight(); }
            set { SetTextHeight(value); }
        }

        /// <inheritdoc />
        public int TextWidth
        {
            get { return GetTextWidth(); }
            set { SetTextWidth(value); }
        }

        /// <inheritdoc />
        public bool Bold
        {
            get { return GetBold(); }
            set { SetBold(value); }
        }

        /// <inheritdoc />
        public bool Italic
        {
            get { return GetItalic(); }
            set { SetItalic(value); }
        }

        /// <inheritdoc />
        public bool IncludeTotal
        {
            get { return GetIncludeTotal(); }
            set { SetIncludeTotal(value); }
        }

        /// <inheritdoc />
        public TSmartUnionAlignmentType Alignment
        {
            get { return GetAlignment(); }
            set { SetAlignment(value); }
        }

        /// <inheritdoc />
        public TUnit PrimaryUnits
        {
            // Also backs Units, so both properties read and write the same primary units state.
            get { return GetPrimaryUnits(); }
            set { SetPrimaryUnits(value); }
        }

        /// <inheritdoc />
        public bool UseSecondaryUnits
        {
            get { return GetUseSecondaryUnits(); }
            set { SetUseSecondaryUnits(value); }
        }

        /// <inheritdoc />
        public int LineWidth
        {
            get { return GetLineWidth(); }
            set { SetLineWidth(value); }
        }

        private double GetRotation()
        {
            return ParentObject.GetState_Rotation();
        }

        private void SetRotation(double newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Rotation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private IPCB_Text GetUseFont()
        {
            return ParentObject.GetState_UseFont();
        }

        private TTextKind GetTextKind()
        {
            // Text kind lives on UseFont; IsTrueTypeFont is derived from it.
            var textKind = ParentObject.GetState_UseFont().GetState_TextKind();
            return textKind;
        }

        private void SetTextKind(TTextKind newValue)
        {
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_TextKind(val), newValue);
            OnPropertyChanged(nameof(TextKind));
        }

        private int GetTextHeight()
        {
            var height = ParentObject.GetState_UseFont().GetState_Size();
            return height;
        }

        private void SetTextHeight(int newValue)
        {
            // Writes the UseFont size and notifies under TextHeight, not under the font object's
            // own naming.
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_Size(val), newValue);
            OnPropertyChanged(nameof(TextHeight));
        }

        private int GetTextWidth()
        {
            var width = ParentObject.GetState_UseFont().GetState_Width();
            return width;
        }

        private void SetTextWidth(int newValue)
        {
            // Width also backs the Width alias, but only TextWidth is named in the change
            // notification.
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_Width(val), newValue);
            OnPropertyChanged(nameof(TextWidth));
        }

        private bool GetBold()
        {
            var bold = ParentObject.GetState_UseFont().GetState_Bold();
            return bold;
        }

        private void SetBold(bool newValue)
        {
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_Bold(val), newValue);
            OnPropertyChanged(nameof(Bold));
        }

        private bool GetItalic()
        {
            var italic = ParentObject.GetState_UseFont().GetState_Italic();
            return italic;
        }

        private void SetItalic(bool newValue)
        {
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_Italic(val), newValue);
            OnPropertyChanged(nameof(Italic));
        }

        private bool GetIncludeTotal()
        {
            // IncludeTotal, Alignment, units and line width are stored on the table itself, not on
            // UseFont.
            var includeTotal = ParentObject.GetState_IncludeTotal();
            return includeTotal;
        }

        private void SetIncludeTotal(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_IncludeTotal(val), newValue);
            OnPropertyChanged(nameof(IncludeTotal));
        }

        private TSmartUnionAlignmentType GetAlignment()
        {
            var alignment = ParentObject.GetState_Alignment();
            return alignment;
        }

        private void SetAlignment(TSmartUnionAlignmentType newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Alignment(val), newValue);
            OnPropertyChanged(nameof(Alignment));
        }

        private TUnit GetPrimaryUnits()
        {
            var units = ParentObject.GetState_PrimaryUnits();
            return units;
        }

        private void SetPrimaryUnits(TUnit newValue)
        {
            // The notification names PrimaryUnits only, even when the change is made through
            // Units.
            CallDomainSetter(val => ParentObject.SetState_PrimaryUnits(val), newValue);
            OnPropertyChanged(nameof(PrimaryUnits));
        }

        private bool GetUseSecondaryUnits()
        {
            var useSecondaryUnits = ParentObject.GetState_UseSecondaryUnits();
            return useSecondaryUnits;
        }

        private void SetUseSecondaryUnits(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_UseSecondaryUnits(val), newValue);
            OnPropertyChanged(nameof(UseSecondaryUnits));
        }

        private int GetLineWidth()
        {
            var lineWidth = ParentObject.GetState_LineWidth();
            return lineWidth;
        }

        private void SetLineWidth(int newValue)
        {
            // Line width is written directly on the table through CallDomainSetter, like the other
            // table-level settings.
            CallDomainSetter(val => ParentObject.SetState_LineWidth(val), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }
        #endregion
    }
}
