/*
 * Exposes a schematic sheet document's settings as bindable properties for an interactive property
 * editor. Each public property reads straight from the parent document's state getters. Each
 * setter writes through CallDomainSetter or InvokeDomainMethod, then raises a change notification
 * named after that property. The parent is viewed two ways: ParentObject as ISch_Document for
 * sheet state, and InternalDocument as ISchDocument for the selection filter and view notifier.
 * Construction wraps the document's selection filter once, Dispose releases that wrapper, and the
 * font wrapper is created lazily on first use.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow;
using Rt_Schematic;
using SCHInterfaces;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// The "base" document data object implementation. It wraps Rt_Schematic.ISch_Document that is one level of abstraction higher than the specific IDocument-derived objects.
    /// </summary>
    public abstract class SchBaseDocumentDataObject : SchParametrizedGroupDataObject, ISchFont, IDocumentDataObject
    {
        /// <summary>
        /// Sheet-number space size that TitleBlockOn treats as the old default and replaces with
        /// DefaultSheetNumberSpaceSize when the title block is switched on.
        /// </summary>
        private const int OldDefaultSheetNumberSpaceSize = 4;
        private const int DefaultSheetNumberSpaceSize = 12;

        /// <summary>
        /// Cache for the Font property; it stays null until Font is first read, and the same
        /// wrapper is then reused.
        /// </summary>
        private SchFontWrapper font;

        /// <summary>
        /// Assigned only in OnCreating and only when the internal document exposes a selection
        /// filter; otherwise it stays null, which Dispose tolerates through its null-conditional
        /// call.
        /// </summary>
        public SchSelectionFilterWrapper SelectionFilter { get; private set; }

        /// <summary>
        /// Builds a new adapter around the internal document's selection filter on every call, so
        /// callers do not share one adapter instance. InternalDocument is dereferenced without a
        /// null check here.
        /// </summary>
        public ISelectionFilterAdapter GetPcbSelectionFilter()
        {
            return new Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow.SelectionFilterAdapter(InternalDocument.GetState_SelectionFilter());
        }

        /// <summary>
        /// The getter reads the unit system, while the setter writes the finer TUnit through the
        /// Unit property. Setting the value therefore also raises Unit's own notification.
        /// </summary>
        public TUnitSystem Units
        {
            get
            {
                return Document.GetState_UnitSystem();
            }

            set
            {
                // Only eImperial and eMetric change Unit; any other TUnitSystem value leaves it as
                // it is, but the view notifications and the "Units" notification below still run.
                switch (value)
                {
                    case TUnitSystem.eImperial:
                        Unit = TUnit.eImperial;
                        break;
                    case TUnitSystem.eMetric:
                        Unit = TUnit.eMetric;
                        break;
                }

                // Views are told that units changed and then asked for a full redraw; both calls
                // are skipped silently when there is no internal document or no view notifier.
                InternalDocument?.GetState_ViewNotifier()?.Notify_UnitsChanged();
                InternalDocument?.GetState_ViewNotifier()?.Notify_FullUpdate();
                OnPropertyChanged("Units");
            }
        }

        /// <summary>
        /// The base class reads document state through this property; it returns the typed
        /// ParentObject, so it is null whenever the base parent is not an ISch_Document.
        /// </summary>
        protected override Rt_Schematic.ISch_Document Document
        {
            get => ParentObject;
        }

        /// <summary>
        /// Null when the parent object does not implement ISchDocument, which is why most uses go
        /// through the null-conditional operator.
        /// </summary>
        protected SCHInterfaces.ISchDocument InternalDocument
        {
            get => ParentObject as ISchDocument;
        }

        /// <summary>
        /// The selection filter wrapper is released before base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.SelectionFilter?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only parameters that report themselves as not configurable are accepted; every
        /// configurable parameter is filtered out.
        /// </summary>
        protected override bool IsSupportedParameter(Rt_Schematic.ISch_Parameter parameter)
        {
            return (parameter.GetState_IsConfigurable() == false);
        }

        /// <summary>
        /// The getter reads the title-block flag directly from the parent document.
        /// </summary>
        public bool TitleBlockOn
        {
            get => ParentObject.GetState_TitleBlockOn();
            set
            {
                // Both writes run inside one InvokeDomainMethod call, so the title-block switch
                // and the sheet-number space adjustment are applied as a single domain operation.
                InvokeDomainMethod(
                                () =>
                                {
                                    ParentObject.SetState_TitleBlockOn(value);
                                    // The space size changes only when turning on and the current
                                    // size is exactly 4. For example, true with size 4 becomes
                                    // size 12; true with size 6 stays at 6; false leaves the size
                                    // unchanged.
                                    if ((value == true) && (ParentObject.GetState_SheetNumberSpaceSize() == OldDefaultSheetNumberSpaceSize))
                                        ParentObject.SetState_SheetNumberSpaceSize(DefaultSheetNumberSpaceSize);
                                });
                // Only "TitleBlockOn" is raised, even when the sheet-number space size was also
                // changed.
                OnPropertyChanged("TitleBlockOn");
            }
        }

        /// <summary>
        /// Gives ISch_Font consumers the name "Font" to use when they report changes to the font
        /// property.
        /// </summary>
        public string FontPropertyName => nameof(Font);
        /// <summary>
        /// On first read, SchFontWrapper.GetFont receives this object and the result is stored in
        /// the font field; later reads return the cached wrapper.
        /// </summary>
        public SchFontWrapper Font => (this.font ?? (this.font = SchFontWrapper.GetFont(this)));

        /// <summary>
        /// Reads the same system-font state that the SystemFont property uses.
        /// </summary>
        public int GetFontId()
        {
            return ParentObject.GetState_SystemFont();
        }

        /// <summary>
        /// This write is skipped when ParentObject is null and raises no property notification,
        /// unlike SetSystemFont, which writes the same state and raises "SystemFont".
        /// </summary>
        public void SetFontId(int fontId)
        {
            if (ParentObject is not null)
            {
                InvokeDomainMethod(
                        () =>
                        {
                            ParentObject.SetState_SystemFont(fontId);
                        });
            }
        }

        /// <summary>
        /// Reads the document's Color state, the same value that GetBorderColor returns, so the
        /// text color and BorderColor always read back alike.
        /// </summary>
        public uint GetTextColor()
        {
            return ParentObject.GetState_Color();
        }

        /// <summary>
        /// Writes the same Color state as SetBorderColor, so a change here also changes what
        /// BorderColor returns. No notification is raised from this method.
        /// </summary>
        public void SetTextColor(uint textColor)
        {
            if (ParentObject is not null)
            {
                InvokeDomainMethod(
                        () =>
                        {
                            ParentObject.SetState_Color(textColor);
                        });
            }
        }

        /// <summary>
        /// With no parent, InternalDocument is null, so OnCreating leaves SelectionFilter unset.
        /// </summary>
        public SchBaseDocumentDataObject()
        {
            this.OnCreating();
        }

        /// <summary>
        /// The base constructor runs first and stores the parent, so OnCreating can reach the
        /// document's selection filter.
        /// </summary>
        public SchBaseDocumentDataObject(ISch_Document parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
            this.OnCreating();
        }

        /// <summary>
        /// Hides the base ParentObject with a typed view; it yields null when the stored parent is
        /// not an ISch_Document, and every getter below then throws on dereference.
        /// </summary>
        protected ISch_Document ParentObject => base.ParentObject as ISch_Document;

        /// <summary>
        /// Each property from here to the end forwards to a private Get/Set pair. The setter writes
        /// through CallDomainSetter and then raises a notification carrying the property's own
        /// name.
        /// </summary>
        public TUnit Unit
        {
            get => GetUnit();
            set => SetUnit(value);
        }

        public bool HotSpotGridOn
        {
            get => GetHotSpotGridOn();
            set => SetHotSpotGridOn(value);
        }

        public int HotSpotGridSize
        {
            get => GetHotSpotGridSize();
            set => SetHotSpotGridSize(value);
        }

        public bool BorderOn
        {
            get => GetBorderOn();
            set => SetBorderOn(value);
        }

        public uint BorderColor
        {
            get => GetBorderColor();
            set => SetBorderColor(value);
        }

        public uint SheetColor
        {
            get => GetSheetColor();
            set => SetSheetColor(value);
        }

        public bool SnapGridOn
        {
            get => GetSnapGridOn();
            set => SetSnapGridOn(value);
        }

        public int SnapGridSize
        {
            get => GetSnapGridSize();
            set => SetSnapGridSize(value);
        }

        public bool VisibleGrid
        {
            get => GetVisibleGrid();
            set => SetVisibleGrid(value);
        }

        public int VisibleGridSize
        {
            get => GetVisibleGridSize();
            set => SetVisibleGridSize(value);
        }

        public int SystemFont
        {
            get => GetSystemFont();
            set => SetSystemFont(value);
        }

        public TSheetStyle SheetStyle
        {
            get => GetSheetStyle();
            set => SetSheetStyle(value);
        }

        public string TemplateFileName
        {
            get => GetTemplateFileName();
            set => SetTemplateFileName(value);
        }

        public bool ReferenceZonesOn
        {
            get => GetReferenceZonesOn();
            set => SetReferenceZonesOn(value);
        }

        public TSheetReferenceZoneStyle ReferenceZoneStyle
        {
            get => GetReferenceZoneStyle();
            set => SetReferenceZoneStyle(value);
        }

        public bool UseCustomSheet
        {
            get => GetUseCustomSheet();
            set => SetUseCustomSheet(value);
        }

        public int StandardSheetSizeX
        {
            get => GetStandardSheetSizeX();
            set => SetStandardSheetSizeX(value);
        }

        public int StandardSheetSizeY
        {
            get => GetStandardSheetSizeY();
            set => SetStandardSheetSizeY(value);
        }

        public int StandardSheetZonesX
        {
            get => GetStandardSheetZonesX();
            set => SetStandardSheetZonesX(value);
        }

        public int StandardSheetZonesY
        {
            get => GetStandardSheetZonesY();
            set => SetStandardSheetZonesY(value);
        }

        public int StandardSheetMarginWidth
        {
            get => GetStandardSheetMarginWidth();
            set => SetStandardSheetMarginWidth(value);
        }

        public int CustomSheetSizeX
        {
            get => GetCustomSheetSizeX();
            set => SetCustomSheetSizeX(value);
        }

        public int CustomSheetSizeY
        {
            get => GetCustomSheetSizeY();
            set => SetCustomSheetSizeY(value);
        }

        public int CustomSheetZonesX
        {
            get => GetCustomSheetZonesX();
            set => SetCustomSheetZonesX(value);
        }

        public int CustomSheetZonesY
        {
            get => GetCustomSheetZonesY();
            set => SetCustomSheetZonesY(value);
        }

        public int CustomSheetMarginWidth
        {
            get => GetCustomSheetMarginWidth();
            set => SetCustomSheetMarginWidth(value);
        }

        public TSheetDocumentBorderStyle DocumentBorderStyle
        {
            get => GetDocumentBorderStyle();
            set => SetDocumentBorderStyle(value);
        }

        public TSheetOrientation WorkspaceOrientation
        {
            get => GetWorkspaceOrientation();
            set => SetWorkspaceOrientation(value);
        }

        public bool ShowTemplateGraphics
        {
            get => GetShowTemplateGraphics();
            set => SetShowTemplateGraphics(value);
        }

        /// <summary>
        /// Runs from both constructors. When the document or its filter is missing, SelectionFilter
        /// is left null rather than wrapping a null filter.
        /// </summary>
        private void OnCreating()
        {
            SCHInterfaces.ISch_SelectionFilter selectionFilter = InternalDocument?.GetState_SelectionFilter();
            if (selectionFilter is not null)
            {
                SelectionFilter = new SchSelectionFilterWrapper(selectionFilter, false);
            }
        }

        private TUnit GetUnit()
        {
            return ParentObject.GetState_Unit();
        }

        private void SetUnit(TUnit newValue)
        {
            // The write goes through CallDomainSetter with the value passed as an argument; the
            // notification is raised after that call returns. Every setter below follows the same
            // order.
            this.CallDomainSetter<TUnit>(val => { ParentObject.SetState_Unit(val); }, newValue);
            OnPropertyChanged(nameof(Unit));
        }

        private bool GetHotSpotGridOn()
        {
            return ParentObject.GetState_HotspotGridOn();
        }

        private void SetHotSpotGridOn(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_HotspotGridOn(val); }, newValue);
            OnPropertyChanged(nameof(HotSpotGridOn));
        }

        private int GetHotSpotGridSize()
        {
            return ParentObject.GetState_HotspotGridSize();
        }

        private void SetHotSpotGridSize(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_HotspotGridSize(val); }, newValue);
            OnPropertyChanged(nameof(HotSpotGridSize));
        }

        private bool GetBorderOn()
        {
            return ParentObject.GetState_BorderOn();
        }

        private void SetBorderOn(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_BorderOn(val); }, newValue);
            OnPropertyChanged(nameof(BorderOn));
        }

        /// <summary>
        /// BorderColor and the text-color accessors share the document's Color state.
        /// </summary>
        private uint GetBorderColor()
        {
            return ParentObject.GetState_Color();
        }

        private void SetBorderColor(uint newValue)
        {
            this.CallDomainSetter<uint>(val => { ParentObject.SetState_Color(val); }, newValue);
            OnPropertyChanged(nameof(BorderColor));
        }

        /// <summary>
        /// The sheet color maps to the document's area color, not the Color state used for the
        /// border.
        /// </summary>
        private uint GetSheetColor()
        {
            return ParentObject.GetState_AreaColor();
        }

        private void SetSheetColor(uint newValue)
        {
            this.CallDomainSetter<uint>(val => { ParentObject.SetState_AreaColor(val); }, newValue);
            OnPropertyChanged(nameof(SheetColor));
        }

        private bool GetSnapGridOn()
        {
            return ParentObject.GetState_SnapGridOn();
        }

        private void SetSnapGridOn(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_SnapGridOn(val); }, newValue);
            OnPropertyChanged(nameof(SnapGridOn));
        }

        private int GetSnapGridSize()
        {
            return ParentObject.GetState_SnapGridSize();
        }

        private void SetSnapGridSize(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SnapGridSize(val); }, newValue);
            OnPropertyChanged(nameof(SnapGridSize));
        }

        private bool GetVisibleGrid()
        {
            return ParentObject.GetState_VisibleGridOn();
        }

        private void SetVisibleGrid(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_VisibleGridOn(val); }, newValue);
            OnPropertyChanged(nameof(VisibleGrid));
        }

        private int GetVisibleGridSize()
        {
            return ParentObject.GetState_VisibleGridSize();
        }

        private void SetVisibleGridSize(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_VisibleGridSize(val); }, newValue);
            OnPropertyChanged(nameof(VisibleGridSize));
        }

        /// <summary>
        /// Same state as GetFontId; this pair goes through CallDomainSetter and raises a
        /// notification, while the ISch_Font pair uses InvokeDomainMethod.
        /// </summary>
        private int GetSystemFont()
        {
            return ParentObject.GetState_SystemFont();
        }

        private void SetSystemFont(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SystemFont(val); }, newValue);
            OnPropertyChanged(nameof(SystemFont));
        }

        private TSheetStyle GetSheetStyle()
        {
            return ParentObject.GetState_SheetStyle();
        }

        private void SetSheetStyle(TSheetStyle newValue)
        {
            this.CallDomainSetter<TSheetStyle>(val => { ParentObject.SetState_SheetStyle(val); }, newValue);
            OnPropertyChanged(nameof(SheetStyle));
        }

        private string GetTemplateFileName()
        {
            return ParentObject.GetState_TemplateFileName();
        }

        private void SetTemplateFileName(String newValue)
        {
            this.CallDomainSetter<string>(val => { ParentObject.SetState_TemplateFileName(val); }, newValue);
            OnPropertyChanged(nameof(TemplateFileName));
        }

        private bool GetReferenceZonesOn()
        {
            return ParentObject.GetState_ReferenceZonesOn();
        }

        private void SetReferenceZonesOn(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_ReferenceZonesOn(val); }, newValue);
            OnPropertyChanged(nameof(ReferenceZonesOn));
        }

        private TSheetReferenceZoneStyle GetReferenceZoneStyle()
        {
            return ParentObject.GetState_ReferenceZoneStyle();
        }

        private void SetReferenceZoneStyle(TSheetReferenceZoneStyle newValue)
        {
            this.CallDomainSetter<TSheetReferenceZoneStyle>(val => { ParentObject.SetState_ReferenceZoneStyle(val); }, newValue);
            OnPropertyChanged(nameof(ReferenceZoneStyle));
        }

        private bool GetUseCustomSheet()
        {
            return ParentObject.GetState_UseCustomSheet();
        }

        private void SetUseCustomSheet(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_UseCustomSheet(val); }, newValue);
            OnPropertyChanged(nameof(UseCustomSheet));
        }

        /// <summary>
        /// The Standard* sheet properties map onto the SheetSizeX, SheetSizeY, SheetZonesX,
        /// SheetZonesY and SheetMarginWidth states of the document.
        /// </summary>
        private int GetStandardSheetSizeX()
        {
            return ParentObject.GetState_SheetSizeX();
        }

        private void SetStandardSheetSizeX(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SheetSizeX(val); }, newValue);
            OnPropertyChanged(nameof(StandardSheetSizeX));
        }

        private int GetStandardSheetSizeY()
        {
            return ParentObject.GetState_SheetSizeY();
        }

        private void SetStandardSheetSizeY(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SheetSizeY(val); }, newValue);
            OnPropertyChanged(nameof(StandardSheetSizeY));
        }

        private int GetStandardSheetZonesX()
        {
            return ParentObject.GetState_SheetZonesX();
        }

        private void SetStandardSheetZonesX(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SheetZonesX(val); }, newValue);
            OnPropertyChanged(nameof(StandardSheetZonesX));
        }

        private int GetStandardSheetZonesY()
        {
            return ParentObject.GetState_SheetZonesY();
        }

        private void SetStandardSheetZonesY(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SheetZonesY(val); }, newValue);
            OnPropertyChanged(nameof(StandardSheetZonesY));
        }

        private int GetStandardSheetMarginWidth()
        {
            return ParentObject.GetState_SheetMarginWidth();
        }

        private void SetStandardSheetMarginWidth(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_SheetMarginWidth(val); }, newValue);
            OnPropertyChanged(nameof(StandardSheetMarginWidth));
        }

        /// <summary>
        /// The Custom* sheet properties map onto the separate CustomX, CustomY, CustomXZones,
        /// CustomYZones and CustomMarginWidth states, not onto the Standard ones.
        /// </summary>
        private int GetCustomSheetSizeX()
        {
            return ParentObject.GetState_CustomX();
        }

        private void SetCustomSheetSizeX(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_CustomX(val); }, newValue);
            OnPropertyChanged(nameof(CustomSheetSizeX));
        }

        private int GetCustomSheetSizeY()
        {
            return ParentObject.GetState_CustomY();
        }

        private void SetCustomSheetSizeY(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_CustomY(val); }, newValue);
            OnPropertyChanged(nameof(CustomSheetSizeY));
        }

        private int GetCustomSheetZonesX()
        {
            return ParentObject.GetState_CustomXZones();
        }

        private void SetCustomSheetZonesX(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_CustomXZones(val); }, newValue);
            OnPropertyChanged(nameof(CustomSheetZonesX));
        }

        private int GetCustomSheetZonesY()
        {
            return ParentObject.GetState_CustomYZones();
        }

        private void SetCustomSheetZonesY(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_CustomYZones(val); }, newValue);
            OnPropertyChanged(nameof(CustomSheetZonesY));
        }

        private int GetCustomSheetMarginWidth()
        {
            return ParentObject.GetState_CustomMarginWidth();
        }

        private void SetCustomSheetMarginWidth(int newValue)
        {
            this.CallDomainSetter<int>(val => { ParentObject.SetState_CustomMarginWidth(val); }, newValue);
            OnPropertyChanged(nameof(CustomSheetMarginWidth));
        }

        /// <summary>
        /// The document border style is read and written as a TSheetDocumentBorderStyle value
        /// without any conversion.
        /// </summary>
        private TSheetDocumentBorderStyle GetDocumentBorderStyle()
        {
            return ParentObject.GetState_DocumentBorderStyle();
        }

        private void SetDocumentBorderStyle(TSheetDocumentBorderStyle newValue)
        {
            this.CallDomainSetter<TSheetDocumentBorderStyle>(val => { ParentObject.SetState_DocumentBorderStyle(val); }, newValue);
            OnPropertyChanged(nameof(DocumentBorderStyle));
        }

        /// <summary>
        /// The workspace orientation is passed through unchanged as a TSheetOrientation value.
        /// </summary>
        private TSheetOrientation GetWorkspaceOrientation()
        {
            return ParentObject.GetState_WorkspaceOrientation();
        }

        private void SetWorkspaceOrientation(TSheetOrientation newValue)
        {
            this.CallDomainSetter<TSheetOrientation>(val => { ParentObject.SetState_WorkspaceOrientation(val); }, newValue);
            OnPropertyChanged(nameof(WorkspaceOrientation));
        }

        private bool GetShowTemplateGraphics()
        {
            return ParentObject.GetState_ShowTemplateGraphics();
        }

        /// <summary>
        /// Like the other setters, this raises only its own property name. Views are not sent the
        /// unit-change or full-update notifications that the Units setter sends.
        /// </summary>
        private void SetShowTemplateGraphics(bool newValue)
        {
            this.CallDomainSetter<bool>(val => { ParentObject.SetState_ShowTemplateGraphics(val); }, newValue);
            OnPropertyChanged(nameof(ShowTemplateGraphics));
        }
    }
}
