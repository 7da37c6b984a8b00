/*
 * Exposes a drawing document's settings as bindable properties for a property grid, reading and
 * writing through the document object passed to the constructor. Zone, margin, sheet and template
 * values go through the document's options object. Precision and decimal separator go through its
 * units object, and dash and thickness presets through its styles object. Each of these objects is
 * fetched again from the document on every access rather than cached. Grid, snap, font and sheet
 * colour values are written through CallDomainSetter. Every setter raises a change notification
 * under its property's name after the write, and the parameter, pattern and selectable-object
 * lists build a fresh collection on each read.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Rt_SystemDesign;
using System.Collections.ObjectModel;
using System.Linq;


namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdDocumentDataObject : SdBaseDocumentDataObject
    {
        /// <summary>
        /// Rebuilt on every read: each call wraps the document's current parameters in new
        /// SdDocumentParameterWrapper objects and passes this object as the single entry of the
        /// owner array. With no document the wrappers come from an empty sequence, so a binding
        /// gets an empty collection rather than null.
        /// </summary>
        public ViewModelWrapperCollection<SdDocumentParameterWrapper> Parameters => GetDocumentParameters();
        private ViewModelWrapperCollection<SdDocumentParameterWrapper> GetDocumentParameters()
        {
            return new ViewModelWrapperCollection<SdDocumentParameterWrapper>(new[] { this }, ParentObject?.GetParameters().Select(net => new SdDocumentParameterWrapper(net)) ?? Enumerable.Empty<SdDocumentParameterWrapper>());
        }
         /// <summary>
         /// Adds on the document only and raises no notification, so a view sees the new parameter
         /// only when it reads Parameters again and gets a freshly built collection; without a
         /// document nothing happens.
         /// </summary>
         public void AddParameter()
        {
            ParentObject?.AddParameter();
        }
         /// <summary>
         /// The name is passed through unchanged, and the document alone decides what an unknown or
         /// repeated name does; like AddParameter, this raises no notification.
         /// </summary>
         public void RemoveParameter(string parameterName)
        {
            ParentObject?.RemoveParameter(parameterName);
        }

        /// <summary>
        /// Re-fetched from the document on each access and null when there is no document or the
        /// base parent is not an IDrawingDocument; every property below that goes through these
        /// three objects then falls back to a default.
        /// </summary>
        public IDrawingDocumentUnits Units => ParentObject?.GetDocumentUnits();
        public IDrawingDocumentOptions Options => ParentObject?.GetDocumentOptions();
        public IDrawingDocumentStyles Styles => ParentObject?.GetDocumentStyles();

        /// <summary>
        /// Null when options are missing, because the null-conditional call yields null before the
        /// cast. The setter still raises the notification with no options present, so the view
        /// re-reads and shows the null fallback.
        /// </summary>
        public KeyValuePair? Origin
        {
            get => (KeyValuePair?)Options?.GetZoneOrigin();
            set
            {
                Options?.SetZoneOrigin(value);
                OnPropertyChanged(nameof(Origin));
            }
        }

        /// <summary>
        /// Candidate values for Origin; null, not an empty array, when there are no options.
        /// </summary>
        public KeyValuePair[] Origins => Options?.GetAvailableZoneOrigin() ?? null;
        public KeyValuePair? LetterPosition
        {
            get => (KeyValuePair?)Options?.GetLetterPosition();
            set
            {
                Options?.SetLetterPosition(value);
                OnPropertyChanged(nameof(LetterPosition));
            }
        }

        /// <summary>
        /// Reads false without options; ShowZones follows the same pattern, and the zone counts,
        /// margins and sheet sizes below fall back to 0.
        /// </summary>
        public bool IterateZones
        {
            get => Options?.GetIterateZones() ?? false;
            set
            {
                Options?.SetIterateZones(value);
                OnPropertyChanged(nameof(IterateZones));
            }
        }

        public KeyValuePair[] LetterPositions => Options?.GetAvailableLetterPosition() ?? null;

        /// <summary>
        /// The four precision properties and the decimal separator read and write through the units
        /// object and are null when there is no units object.
        /// </summary>
        public KeyValuePair? PrimaryNominal
        {
            get => (KeyValuePair?)Units?.GetPrimaryNominalPrecision();
            set
            {
                Units?.SetPrimaryNominalPrecision(value);
                OnPropertyChanged(nameof(PrimaryNominal));
            }
        }

        public KeyValuePair? PrimaryTolerance
        {
            get => (KeyValuePair?)Units?.GetPrimaryTolerancePrecision();
            set
            {
                Units?.SetPrimaryTolerancePrecision(value);
                OnPropertyChanged(nameof(PrimaryTolerance));
            }
        }

        public KeyValuePair? DualNominal
        {
            get => (KeyValuePair?)Units?.GetDualNominalPrecision();
            set
            {
                Units?.SetDualNominalPrecision(value);
                OnPropertyChanged(nameof(DualNominal));
            }
        }

        public KeyValuePair? DualTolerance
        {
            get => (KeyValuePair?)Units?.GetDualTolerancePrecision();
            set
            {
                Units?.SetDualTolerancePrecision(value);
                OnPropertyChanged(nameof(DualTolerance));
            }
        }

        public KeyValuePair[] AvailablePrecisions => Units?.GetAvailablePrecision() ?? null;

        public KeyValuePair? DecimalSeparator
        {
            get => (KeyValuePair?)Units?.GetDecimalSeparator();
            set
            {
                Units?.SetDecimalSeparator(value);
                OnPropertyChanged(nameof(DecimalSeparator));
            }
        }

        public KeyValuePair[] DecimalSeparators => Units?.GetAvailableDecimalSeparators() ?? null;

        public bool ShowZones
        {
            get => Options?.GetShowZones() ?? false;
            set
            {
                Options?.SetShowZones(value);
                OnPropertyChanged(nameof(ShowZones));
            }
        }

        public int HorizontalZoneCount
        {
            get => Options?.GetHorizontalZoneCount() ?? 0;
            set
            {
                Options?.SetHorizontalZoneCount(value);
                OnPropertyChanged(nameof(HorizontalZoneCount));
            }
        }

        public int VerticalZoneCount
        {
            get => Options?.GetVerticalZoneCount() ?? 0;
            set
            {
                Options?.SetVerticalZoneCount(value);
                OnPropertyChanged(nameof(VerticalZoneCount));
            }
        }

        public double TopMargin
        {
            get => Options?.GetTopMargin() ?? 0;
            set
            {
                Options?.SetTopMargin(value);
                // Uses a literal name instead of nameof, so renaming the property means updating
                // this string by hand or the view stops receiving the notification.
                OnPropertyChanged("TopMargin");
            }
        }

        public double LeftMargin
        {
            get => Options?.GetLeftMargin() ?? 0;
            set
            {
                Options?.SetLeftMargin(value);
                OnPropertyChanged(nameof(LeftMargin));
            }
        }

        public double RightMargin
        {
            get => Options?.GetRightMargin() ?? 0;
            set
            {
                Options?.SetRightMargin(value);
                OnPropertyChanged(nameof(RightMargin));
            }
        }

        public double BottomMargin
        {
            get => Options?.GetBottomMargin() ?? 0;
            set
            {
                Options?.SetBottomMargin(value);
                OnPropertyChanged(nameof(BottomMargin));
            }
        }

        public SheetSizingMode SizingMode
        {
            // Without options this reports SheetSizingMode.TemplateSettings.
            get => Options?.GetSheetSizingMode() ?? SheetSizingMode.TemplateSettings;
            set
            {
                Options?.SetSheetSizingMode(value);
                OnPropertyChanged(nameof(SizingMode));
            }
        }

        public double SheetWidth
        {
            get => Options?.GetSheetWidth() ?? 0;
            set
            {
                Options?.SetSheetWidth(value);
                OnPropertyChanged(nameof(SheetWidth));
            }
        }

        public double SheetHeight
        {
            get => Options?.GetSheetHeight() ?? 0;
            set
            {
                Options?.SetSheetHeight(value);
                OnPropertyChanged(nameof(SheetHeight));
            }
        }

        public KeyValuePair? StandartSheetTemplate
        {
            get => (KeyValuePair?)Options?.GetStandartSheetTemplate();
            set
            {
                Options?.SetStandartSheetTemplate(value);
                OnPropertyChanged(nameof(StandartSheetTemplate));
            }
        }

        public KeyValuePair[] AvailableStandartSheetTemplates => Options?.GetAvailableStandartSheetTemplates() ?? null;

        /// <summary>
        /// Like Parameters, this is rebuilt on every read from the styles object, with each pattern
        /// wrapped in a new SdDashPatternWrapper and this object as owner; it is empty when there
        /// are no styles.
        /// </summary>
        public ViewModelWrapperCollection<SdDashPatternWrapper> LineDashPatternPresets
        {
            get
            {
                return new ViewModelWrapperCollection<SdDashPatternWrapper>(new[] { this }, Styles?.GetDashPatterns().Select(net => new SdDashPatternWrapper(net)) ?? Enumerable.Empty<SdDashPatternWrapper>());
            }
        }

        /// <summary>
        /// Pattern edits raise no notification, so LineDashPatternPresets reflects them only on its
        /// next read; without styles they do nothing.
        /// </summary>
        public void AddDashPattern()
        {
            Styles?.AddDashPattern();
        }
        public void RemoveDashPattern(int id)
        {
            Styles?.RemoveDashPattern(id);
        }
        public void ResetDashPatterns()
        {
            Styles?.ResetDashPatterns();
        }

        /// <summary>
        /// Uses the same rebuild-on-read pattern as the dash patterns, but reads the thickness
        /// patterns of the styles object.
        /// </summary>
        public ViewModelWrapperCollection<SdThicknessPatternWrapper> LineThicknessPatternPresets => new ViewModelWrapperCollection<SdThicknessPatternWrapper>(new[] { this }, Styles?.GetThicknessPatterns().Select(net => new SdThicknessPatternWrapper(net)) ?? Enumerable.Empty<SdThicknessPatternWrapper>());
        public void AddThicknessPattern()
        {
            Styles?.AddThicknessPattern();
        }
        public void RemoveThicknessPattern(int id)
        {
            Styles?.RemoveThicknessPattern(id);
        }
        public void ResetThicknessPatterns()
        {
            Styles?.ResetThicknessPatterns();
        }

        /// <summary>
        /// Unlike the other lists, this is a plain ObservableCollection with no owner argument,
        /// rebuilt from the document's selectable objects on every read.
        /// </summary>
        public ObservableCollection<SdSelectableObjectWrapper> SelectableObjects => new ObservableCollection<SdSelectableObjectWrapper>(ParentObject?.GetSelectableObjects().Select(net => new SdSelectableObjectWrapper(net)) ?? Enumerable.Empty<SdSelectableObjectWrapper>());
        /// <summary>
        /// Delegates to the options object and raises no property notification itself.
        /// </summary>
        public void RefreshTemplates()
        {
            Options?.RefreshTemplates();
        }
        /// <summary>
        /// The filter text and folder are read-only and null without options.
        /// </summary>
        public string AvailableSheetTemplatesFilter => Options?.GetAvailableSheetTemplatesFilter() ?? null;
        public string TemplatesFolder => Options?.GetTemplatesFolder() ?? null;

        public string TemplateFileName
        {
            get => Options?.GetTemplateFileName() ?? null;
            set
            {
                Options?.SetTemplateFileName(value);
                OnPropertyChanged(nameof(TemplateFileName));
            }
        }

        public string SelectedTemplate
        {
            get => Options?.GetSelectedTemplate() ?? null;
            set
            {
                Options?.SetSelectedTemplate(value);
                OnPropertyChanged(nameof(SelectedTemplate));
            }
        }

        /// <summary>
        /// With no parent, every property based on Options, Units or Styles returns its fallback,
        /// but the grid, snap, font and sheet colour accessors call the document directly and need
        /// a parent.
        /// </summary>
        public SdDocumentDataObject() { }
        public SdDocumentDataObject(IDrawingDocument parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Hides the base ParentObject with a typed view. The as-cast yields null when the parent
        /// is some other type, and the null-conditional members above treat that like a missing
        /// document.
        /// </summary>
        protected new IDrawingDocument ParentObject => base.ParentObject as IDrawingDocument;

        /// <summary>
        /// A constant identifier returned for this kind of data object.
        /// </summary>
        public override int ObjectId => 12;
        
        /// <summary>
        /// These eight properties delegate to the private getters and setters below, which use
        /// ParentObject without a null check, unlike the properties based on the options object.
        /// </summary>
        public double GridSize
        {
            get => GetGridSize();
            set => SetGridSize(value);
        }

        public uint GridColor
        {
            get => GetGridColor();
            set => SetGridColor(value);
        }
        
        public bool ShowGrid
        {
            get => GetShowGrid();
            set => SetShowGrid(value);
        }
        
        public bool SnapEnabled
        {
            get => GetSnapEnabled();
            set => SetSnapEnabled(value);
        }
        
        public double SnapDistance
        {
            get => GetSnapDistance();
            set => SetSnapDistance(value);
        }
        
        public FontStyle DocumentFont
        {
            get => GetDocumentFont();
            set => SetDocumentFont(value);
        }
        
        public uint SheetBorderColor
        {
            get => GetSheetBorderColor();
            set => SetSheetBorderColor(value);
        }
        
        public uint SheetColor
        {
            get => GetSheetColor();
            set => SetSheetColor(value);
        }
        
        private double GetGridSize() { return ParentObject.GetGridSize(); }
        /// <summary>
        /// The write goes through CallDomainSetter with a lambda and the new value, and the
        /// notification is raised only after that call returns; each setter below repeats this
        /// shape.
        /// </summary>
        private void SetGridSize(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetGridSize(val);
            }, newValue);
            OnPropertyChanged(nameof(GridSize));
        }
        
        private uint GetGridColor() { return ParentObject.GetGridColor(); }
        private void SetGridColor(uint newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetGridColor(val);
            }, newValue);
            OnPropertyChanged(nameof(GridColor));
        }
        
        private bool GetShowGrid() { return ParentObject.GetShowGrid(); }
        private void SetShowGrid(bool newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetShowGrid(val);
            }, newValue);
            OnPropertyChanged(nameof(ShowGrid));
        }
        
        private bool GetSnapEnabled() { return ParentObject.GetSnapEnabled(); }
        private void SetSnapEnabled(bool newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetSnapEnabled(val);
            }, newValue);
            OnPropertyChanged(nameof(SnapEnabled));
        }
        
        private double GetSnapDistance() { return ParentObject.GetSnapDistance(); }
        private void SetSnapDistance(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetSnapDistance(val);
            }, newValue);
            OnPropertyChanged(nameof(SnapDistance));
        }
        
        /// <summary>
        /// Maps the document's font style accessors to the DocumentFont property name.
        /// </summary>
        private FontStyle GetDocumentFont() { return ParentObject.GetFontStyle(); }
        private void SetDocumentFont(FontStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetFontStyle(val);
            }, newValue);
            OnPropertyChanged(nameof(DocumentFont));
        }
        
        private uint GetSheetBorderColor() { return ParentObject.GetSheetBorderColor(); }
        private void SetSheetBorderColor(uint newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetSheetBorderColor(val);
            }, newValue);
            OnPropertyChanged(nameof(SheetBorderColor));
        }
        
        private uint GetSheetColor() { return ParentObject.GetSheetColor(); }
        private void SetSheetColor(uint newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetSheetColor(val);
            }, newValue);
            OnPropertyChanged(nameof(SheetColor));
        }
    }
}
