namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using FontNameWrapper = Melnotro.Designer.InteractiveProperties.DataModel.FontNameWrapper;
    using StrokeFontStyle = Melnotro.Designer.InteractiveProperties.DataModel.StrokeFontStyle;
    using IPcbTextDataObject = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbTextDataObject;
    using IPcbTextHeightDataObject = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbTextHeightDataObject;
    using IPcbTextTableDataObject = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbTextTableDataObject;
    using IPcbPrimitiveWithLocation = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbPrimitiveWithLocation;
    using IPcbPrimitiveWithRotation = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbPrimitiveWithRotation;
    using IPcbUnitsDataObject = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbUnitsDataObject;
    using ITextDataObject = Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution.ITextDataObject;
    using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
    using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

    /// <summary>
    /// A data object for a underlying embedded layer stack object.
    /// </summary>
    public class PcbLayerStackTableDataObject :
        PcbPrimitiveDataObject,
        IPcbTextDataObject,
        ITextDataObject,
        IPcbTextHeightDataObject,
        IDataObject,
        IMeasurementSystemProvider,
        IPcbPrimitiveWithRotation,
        IPcbPrimitiveWithLocation,
        IPcbTextTableDataObject,
        IPcbUnitsDataObject
    {
        #region IPcbPrimitiveWithLocation
        /// <summary>
        /// X-coordinate.
        /// </summary>
        public int X
        {
            // The shown location is the table's X1 corner passed through TranslateXCoordForGet, so
            // the panel may show a different value from the one stored.
            get => TranslateXCoordForGet(ParentObject.GetState_X1Location());
            set
            {
                // SetX1 reads the current Y1 and moves both coordinates together through MoveToXY,
                // so only X changes. The new value goes through TranslateXCoordForSet first. This
                // class's InvokeDomainMethod override then invalidates the table.
                InvokeDomainMethod(() => SetX1(value));
                // Raised after the move has run, so listeners read the moved position.
                OnPropertyChanged(nameof(X));
            }
        }

        /// <summary>
        /// Y-coordinate.
        /// </summary>
        public int Y
        {
            get => TranslateYCoordForGet(ParentObject.GetState_Y1Location());
            set
            {
                // SetY1 keeps the current X1 and moves only Y, translated by
                // TranslateYCoordForSet.
                InvokeDomainMethod(() => SetY1(value));
                OnPropertyChanged(nameof(Y));
            }
        }

        /// <summary>
        /// Sets the X coordinate.
        /// </summary>
        /// <param name="value">The new value.</param>
        private void SetX1(int value) => ParentObject.MoveToXY(
            TranslateXCoordForSet(value),
            ParentObject.GetState_Y1Location());

        /// <summary>
        /// Sets the Y coordinate.
        /// </summary>
        /// <param name="value">The new value.</param>
        private void SetY1(int value) => ParentObject.MoveToXY(
            ParentObject.GetState_X1Location(),
            TranslateYCoordForSet(value));
        #endregion

        #region ITextDataObject
        /// <summary>
        /// Gets the fonts identifier.
        /// </summary>
        public StrokeFontStyle FontId
        {
            get => GetFontId();
            set => SetFontId(value);
        }

        /// <summary>
        /// Gets the fonts identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        private StrokeFontStyle GetFontId()
        {
            // The stored font id is an int cast straight to the enum, so a value with no named
            // member passes through unchanged.
            return (StrokeFontStyle)ParentObject.GetState_UseFont().GetState_FontID();
        }

        /// <summary>
        /// Sets the fonts identifier.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetFontId(StrokeFontStyle newValue)
        {
            // Font settings live on the table's UseFont text object, not on the table itself. Each
            // write fetches that object again, so nothing is cached here.
            void Setter(StrokeFontStyle val) => ParentObject.GetState_UseFont().SetState_FontID((int)val);

            // The notification follows the domain write, so a listener that rereads FontId gets
            // the new value. Every setter below keeps this order.
            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(FontId));
        }

        /// <summary>
        /// Gets the fonts name.
        /// </summary>
        public FontNameWrapper FontName
        {
            get => GetFontName();
            set => SetFontName(value);
        }

        /// <summary>
        /// Gets whether the text uses a TrueType font.
        /// </summary>
        public bool IsTrueTypeFont => TextKind == RT_PCB.TTextKind.eText_TrueType;

        /// <summary>
        /// Gets or sets the font ID.
        /// </summary>
        public StrokeFontStyle StrokeFontStyle
        {
            // This is an alias of FontId. Setting it raises the change notification under the name
            // FontId, not StrokeFontStyle.
            get => FontId;
            set => FontId = value;
        }

        /// <summary>
        /// Gets or sets the text width.
        /// </summary>
        public int Width
        {
            // This is an alias of TextWidth. Setting it raises the notification under TextWidth.
            get => TextWidth;
            set => TextWidth = value;
        }

        /// <summary>
        /// Gets the fonts name.
        /// </summary>
        public string FontNameStr
        {
            get => ParentObject.GetState_UseFont().GetState_FontName();
            set
            {
                // This writes the same font name that FontName wraps, so the notification carries
                // FontName's name.
                CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_FontName(val), value);

                OnPropertyChanged(nameof(FontName));
            }
        }
        #endregion

        /// <summary>
        /// Get Columns of LayerStackTable
        /// </summary>
        public PcbLayerStackTableColumnsWrapper Columns { get; private set; }

        #region PcbLayerStackTableColumns
        /// <summary>Get Columns of LayerStackTable</summary>
        /// <returns>The LayerStackTableColumns wrapper.</returns>
        public PCBInterfaces.IPCB_LayerStackTableColumns GetColumns()
        {
            // Returns null when no Columns wrapper exists: it is built only when ParentObject was
            // available at construction, and it is cleared again by Dispose.
            return Columns?.WrappedObject;
        }
        #endregion

        /// <inheritdoc />
        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        protected override void Dispose(bool disposing)
        {
            // The columns wrapper is disposed whatever the value of disposing. Nulling it
            // afterwards makes a second Dispose skip it and makes GetColumns return null.
            Columns?.Dispose();
            Columns = null;
            // The base is disposed last, after the columns wrapper built on top of it is gone.
            base.Dispose(disposing);
        }

        #region IPcbTextDataObject
        /// <summary>
        /// Gets the fonts name.
        /// </summary>
        /// <returns>The name.</returns>
        private FontNameWrapper GetFontName()
        {
            return new FontNameWrapper(ParentObject.GetState_UseFont().GetState_FontName());
        }

        /// <summary>
        /// Sets the fonts name.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetFontName(FontNameWrapper newValue)
        {
            // newValue must not be null, because its WrappedObject is read here. The wrapped
            // object is cast to string before it is written.
            CallDomainSetter(val => ParentObject.GetState_UseFont().SetState_FontName((string)val), newValue.WrappedObject);

            OnPropertyChanged(nameof(FontName));
        }


        /// <summary>
        /// Calls the domain setter.
        /// </summary>
        /// <param name="method">The method.</param>
        public override void InvokeDomainMethod(System.Action method)
        {
            // The caller's action and the invalidation run inside the same base call, with
            // Invalidate after the action. If the action throws, Invalidate is skipped.
            base.InvokeDomainMethod(
                () =>
                    {
                        method();
                        Invalidate();
                    });
        }

        /// <summary>
        /// Invalidates changes to object.
        /// </summary>
        public override void Invalidate()
        {
            // Objects flagged as primitive defaults never invalidate anything.
            if (IsPrimitiveDefaults)
            {
                return;
            }

            // ParentObject is an as-cast and is null when the base object is not an
            // IPCB_LayerStackTable, hence the null check.
            ParentObject?.Invalidate();
        }
        #endregion

        /// <summary>
        /// Initializes itself.
        /// </summary>
        public PcbLayerStackTableDataObject()
        {
            // With no parent object passed in, OnCreating builds Columns only if ParentObject is
            // already available.
            OnCreating();
        }

        /// <summary>
        /// Initializes itself.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="DataObjectHelper">The data object helper.</param>
        public PcbLayerStackTableDataObject(
            PCBInterfaces.IPCB_LayerStackTable parentObject,
            Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            // The base constructor has already stored the parent, so OnCreating can read it here.
            OnCreating();
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        protected virtual new PCBInterfaces.IPCB_LayerStackTable ParentObject => base.ParentObject as PCBInterfaces.IPCB_LayerStackTable;

        /// <summary>
        /// Identifier of the object data type.
        /// </summary>
        public override int ObjectId => 1096;

        #region BasePcbPrimitiveDataObject Wrappers
        /// <summary>
        /// Gets or sets the object's rotation.
        /// </summary>
        public double Rotation
        {
            // Rotation is read and written directly on the table, not on its UseFont text object.
            get => GetRotation();
            set => SetRotation(value);
        }
        #endregion

        #region IPcbTextDataObject Members
        /// <inheritdoc />
        /// <summary>
        /// Gets the fonts text.
        /// </summary>
        public RT_PCB.IPCB_Text UseFont => GetUseFont();

        /// <summary>
        /// Gets or sets the fonts kind.
        /// </summary>
        public RT_PCB.TTextKind TextKind
        {
            get => GetTextKind();
            set => SetTextKind(value);
        }

        /// <summary>
        /// Gets the fonts height.
        /// </summary>
        public int TextHeight
        {
            // Text height maps to the font's Size state.
            get => GetTextHeight();
            set => SetTextHeight(value);
        }

        /// <summary>
        /// Gets the fonts width.
        /// </summary>
        public int TextWidth
        {
            get => GetTextWidth();
            set => SetTextWidth(value);
        }

        /// <summary>
        /// Gets the fonts weight.
        /// </summary>
        public bool Bold
        {
            get => GetBold();
            set => SetBold(value);
        }

        /// <summary>
        /// Gets the fonts angle.
        /// </summary>
        public bool Italic
        {
            get => GetItalic();
            set => SetItalic(value);
        }
        #endregion IPcbTextDataObject Members

        #region BasePcbTextObject Wrappers
        /// <summary>
        /// Gets the text alignment.
        /// </summary>
        public RT_PCB.TSmartUnionAlignmentType Alignment
        {
            get => GetAlignment();
            set => SetAlignment(value);
        }

        /// <summary>
        /// Gets or sets the measurement units.
        /// </summary>
        public RT_PCB.TUnit Units
        {
            get => GetUnits();
            set => SetUnits(value);
        }

        /// <summary>
        /// Gets or sets the line width.
        /// </summary>
        public int LineWidth { get => GetLineWidth(); set => SetLineWidth(value); }
        #endregion

        #region PcbLayerStackTable Wrappers
        /// <summary>
        /// Gets or sets the board map draw.
        /// </summary>
        public bool IsDrawMap { get => GetIsDrawMap(); set => SetIsDrawMap(value); }

        /// <summary>
        /// Gets or sets the board map scale.
        /// </summary>
        public int BoardMapScale { get => GetBoardMapScale(); set => SetBoardMapScale(value); }

        /// <summary>
        /// Gets or sets the show total thickness.
        /// </summary>
        public bool ShowTotalThickness { get => GetShowTotalThickness(); set => SetShowTotalThickness(value); }
        #endregion

        #region Helpers
        /// <summary>
        /// Creates a new data object.
        /// </summary>
        private void OnCreating()
        {
            // ParentObject is null when the base object is not an IPCB_LayerStackTable. In that
            // case Columns stays null and GetColumns returns null.
            if (ParentObject != null)
            {
                // The wrapper gets this object as its owner and is disposed in Dispose.
                this.Columns = new PcbLayerStackTableColumnsWrapper(this.ParentObject.GetState_Columns(), this);
            }
        }

        /// <summary>
        /// Gets the rotation.
        /// </summary>
        /// <returns>The rotation.</returns>
        private double GetRotation()
        {
            return ParentObject.GetState_Rotation();
        }

        /// <summary>
        /// Sets the rotation.
        /// </summary>
        /// <param name="newValue">The new rotation.</param>
        private void SetRotation(double newValue)
        {
            void Setter(double val) => ParentObject.SetState_Rotation(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// Gets the fonts text.
        /// </summary>
        private RT_PCB.IPCB_Text GetUseFont()
        {
            // Returns the live text object, so changes made through it bypass this class's change
            // notifications.
            return ParentObject.GetState_UseFont();
        }

        /// <summary>
        /// Gets the fonts kind.
        /// </summary>
        /// <returns>The kind.</returns>
        private RT_PCB.TTextKind GetTextKind()
        {
            return ParentObject.GetState_UseFont().GetState_TextKind();
        }

        /// <summary>
        /// Sets the fonts kind.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetTextKind(RT_PCB.TTextKind newValue)
        {
            void Setter(RT_PCB.TTextKind val) => ParentObject.GetState_UseFont().SetState_TextKind(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(TextKind));
        }

        /// <summary>
        /// Gets the fonts height.
        /// </summary>
        /// <returns>The height.</returns>
        private int GetTextHeight()
        {
            return ParentObject.GetState_UseFont().GetState_Size();
        }

        /// <summary>
        /// Sets the fonts height.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetTextHeight(int newValue)
        {
            void Setter(int val) => ParentObject.GetState_UseFont().SetState_Size(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(TextHeight));
        }

        /// <summary>
        /// Gets the fonts width.
        /// </summary>
        /// <returns>The width.</returns>
        private int GetTextWidth()
        {
            return ParentObject.GetState_UseFont().GetState_Width();
        }

        /// <summary>
        /// Sets the fonts width.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetTextWidth(int newValue)
        {
            void Setter(int val) => ParentObject.GetState_UseFont().SetState_Width(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(TextWidth));
        }

        /// <summary>
        /// Gets the fonts weight.
        /// </summary>
        /// <returns></returns>
        private bool GetBold()
        {
            return ParentObject.GetState_UseFont().GetState_Bold();
        }

        /// <summary>
        /// Sets the fonts weight.
        /// </summary>
        /// <param name="newValue">The new value</param>
        private void SetBold(bool newValue)
        {
            void Setter(bool val) => ParentObject.GetState_UseFont().SetState_Bold(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Bold));
        }

        /// <summary>
        /// Gets the fonts angle.
        /// </summary>
        /// <returns></returns>
        private bool GetItalic()
        {
            return ParentObject.GetState_UseFont().GetState_Italic();
        }

        /// <summary>
        /// Sets the fonts angle.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetItalic(bool newValue)
        {
            void Setter(bool val) => ParentObject.GetState_UseFont().SetState_Italic(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Italic));
        }

        /// <summary>
        /// Gets the text alignment.
        /// </summary>
        /// <returns></returns>
        private RT_PCB.TSmartUnionAlignmentType GetAlignment()
        {
            // Alignment, units and line width belong to the table itself, unlike the font
            // properties.
            return ParentObject.GetState_Alignment();
        }

        /// <summary>
        /// Sets the text alignment.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetAlignment(RT_PCB.TSmartUnionAlignmentType newValue)
        {
            void Setter(RT_PCB.TSmartUnionAlignmentType val) => ParentObject.SetState_Alignment(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Alignment));
        }

        /// <summary>
        /// Gets the text metric.
        /// </summary>
        /// <returns></returns>
        private RT_PCB.TUnit GetUnits()
        {
            return ParentObject.GetState_Units();
        }

        /// <summary>
        /// Sets the text metric.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetUnits(RT_PCB.TUnit newValue)
        {
            void Setter(RT_PCB.TUnit val) => ParentObject.SetState_Units(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Units));
        }

        /// <summary>
        /// Gets the primitive line width.
        /// </summary>
        /// <returns></returns>
        private int GetLineWidth()
        {
            return ParentObject.GetState_LineWidth();
        }

        /// <summary>
        /// Sets the primitive line width.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetLineWidth(int newValue)
        {
            void Setter(int val) => ParentObject.SetState_LineWidth(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(LineWidth));
        }

        /// <summary>
        /// Gets the board map draw.
        /// </summary>
        private bool GetIsDrawMap()
        {
            return ParentObject.GetState_IsDrawMap();
        }

        /// <summary>
        /// Sets the board map draw.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetIsDrawMap(bool newValue)
        {
            void Setter(bool val) => ParentObject.SetState_IsDrawMap(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(IsDrawMap));
        }

        /// <summary>
        /// Gets the board map scale.
        /// </summary>
        private int GetBoardMapScale()
        {
            // The scale is passed through as an int, with no range enforced here.
            return ParentObject.GetState_BoardMapScale();
        }

        /// <summary>
        /// Sets the board map scale.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetBoardMapScale(int newValue)
        {
            void Setter(int val) => ParentObject.SetState_BoardMapScale(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(BoardMapScale));
        }

        /// <summary>
        /// Gets the show total thickness.
        /// </summary>
        private bool GetShowTotalThickness()
        {
            return ParentObject.GetState_ShowTotalThickness();
        }

        /// <summary>
        /// Sets the show total thickness.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetShowTotalThickness(bool newValue)
        {
            void Setter(bool val) => ParentObject.SetState_ShowTotalThickness(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(ShowTotalThickness));
        }

        #endregion
    }
}
