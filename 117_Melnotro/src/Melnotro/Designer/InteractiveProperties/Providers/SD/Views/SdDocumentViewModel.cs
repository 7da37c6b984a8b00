/*
 * Exposes a document's settings for data binding: grid and snap, sheet colors and size, margins,
 * zones, the nullable option pairs, custom parameters, dash and thickness presets and sheet
 * templates. Individual settings are read and written by name on the bound data objects through
 * private Get/Set pairs. Each public setter is wrapped in its own re-entry flag, and each write is
 * followed by a change notification. Collections, option arrays and add/remove/reset actions are
 * handed to FirstItem through lazily cached RelayCommands, whose enablement depends on the current
 * selection. The template list is loaded at construction and on refresh and wrapped in a sorted,
 * optionally grouped ICollectionView. SelectedTemplateFileDescriptor keeps that list in step with
 * the SelectedTemplate name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using InteractiveProperties.Providers.SD.Views.Behaviors;
using Rt_SystemDesign;
using MeasurementSystem = Melnotro.Designer.InteractiveProperties.Contracts.MeasurementSystem;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// Relies on FirstItem, DataObjectsInternal, the named data object value helpers and
    /// OnPropertyChanged from its base. Its own state is limited to the selection fields, the two
    /// filter flags, the cached commands, the re-entry flags and the loaded template list.
    /// </summary>
    public class SdDocumentViewModel : SdBaseDocumentViewModel
    {
        /// <summary>
        /// Starts loading templates as soon as the view model exists, so Templates and
        /// ConnectionName are filled by OnTemplatesLoaded without any explicit call from the view.
        /// </summary>
        public SdDocumentViewModel()
        {
            LoadTemplates();
        }

        /// <summary>
        /// Builds a new one-element list on every call, naming SdIsReadOnlyBehavior as the only
        /// behavior type attached to this view model.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(SdIsReadOnlyBehavior)
            };
        }

        #region Properties 

        public MeasurementSystem MeasurementSystem
        {
            // A null FirstItem gives a null switch input, which matches no constant arm, so the
            // discard arm reports Metric. Only an item whose value is Imperial reports Imperial.
            get => FirstItem?.MeasurementSystem switch
            {
                Rt_SystemDesign.MeasurementSystem.Imperial => MeasurementSystem.Imperial,
                _ => MeasurementSystem.Metric,
            };
            set
            {
                // Maps the contract enum onto the Rt_SystemDesign enum, and any value other than
                // Imperial becomes Metric. No change notification is raised by this setter.
                var measurementType = value switch
                {
                    MeasurementSystem.Imperial => Rt_SystemDesign.MeasurementSystem.Imperial,
                    _ => Rt_SystemDesign.MeasurementSystem.Metric,
                };

                // Without an item the converted value is dropped and nothing is written.
                if (FirstItem != null)
                    FirstItem.MeasurementSystem = measurementType;
            }
        }

        /// <summary>
        /// Exposes the parameters of the current document as an observable collection.
        /// </summary>
        public ObservableCollection<SdDocumentParameterWrapper> Parameters
        {
            // Builds a new ObservableCollection on every read. Changes made through FirstItem
            // therefore show up only after a Parameters notification makes the view read it again.
            get { return GetParametersByFilters(); }
        }

        /// <summary>
        /// These option arrays are handed straight through from FirstItem and are null while there
        /// is no item.
        /// </summary>
        public Rt_SystemDesign.KeyValuePair[] LetterPositions => FirstItem?.LetterPositions;

        public Rt_SystemDesign.KeyValuePair[] Origins => FirstItem?.Origins;

        public Rt_SystemDesign.KeyValuePair[] AvailablePrecisions => FirstItem?.AvailablePrecisions;

        public Rt_SystemDesign.KeyValuePair[] DecimalSeparators => FirstItem?.DecimalSeparators;

        public Rt_SystemDesign.KeyValuePair[] AvailableStandartSheetTemplates => FirstItem?.AvailableStandartSheetTemplates;

        /// <summary>
        /// Set by the view; RemoveParameterCommand acts on this selection, not on the command
        /// parameter.
        /// </summary>
        private SdDocumentParameterWrapper selectedParameter;
        public SdDocumentParameterWrapper SelectedParameter
        {
            get { return selectedParameter; }
            set
            {
                // The notification is raised on every assignment, even when the same wrapper is
                // set again.
                selectedParameter = value;
                OnPropertyChanged(nameof(SelectedParameter));
            }
        }

        /// <summary>
        /// Returns the parameter collection filtered based on the IsSystem and IsProject flags.
        /// </summary>
        private ObservableCollection<SdDocumentParameterWrapper> GetParametersByFilters()
        {
            // Starts with the parameters that are neither system nor project, so they always lead
            // the result. With no FirstItem the chain yields null, and the ?? substitutes an empty
            // list so the AddRange calls below have a list to work on.
            var parameters = FirstItem?.Parameters
                .Where(w => w.IsSystem is false && w.IsProject is false).ToList()
                ?? new List<SdDocumentParameterWrapper>();

            // System parameters are appended after the plain ones. Example: plain A, system B and
            // project C, with ShowIsSystem on and ShowIsProject off, give [A, B]; with both on
            // they give [A, B, C].
            if (ShowIsSystem)
                parameters.AddRange(FirstItem?.Parameters.Where(w => w.IsSystem)
                    ?? Array.Empty<SdDocumentParameterWrapper>());

            // Project parameters go last. The ?? fallback covers a null FirstItem, so AddRange
            // always receives a sequence.
            if (ShowIsProject)
                parameters.AddRange(FirstItem?.Parameters.Where(w => w.IsProject)
                    ?? Array.Empty<SdDocumentParameterWrapper>());

            // Copies the list into a new collection, which is why each read of Parameters returns
            // a different instance.
            return new ObservableCollection<SdDocumentParameterWrapper>(parameters);
        }

        /// <summary>
        /// These three flags are computed from SizingMode on each read and are re-announced by
        /// OnSizingModeChanged after the SizingMode setter writes.
        /// </summary>
        public bool IsStandardOptionsType => SizingMode == SheetSizingMode.Standart;

        public bool IsCustomOptionsType => SizingMode == SheetSizingMode.Custom;

        public bool IsTemplateOptionsType => SizingMode == SheetSizingMode.Template;

        /// <summary>
        /// Starts true, as does showIsProject, so the first Parameters read includes system and
        /// project parameters.
        /// </summary>
        bool showIsSystem = true;
        public bool ShowIsSystem
        {
            get { return showIsSystem; }
            set
            {
                showIsSystem = value;
                OnPropertyChanged(nameof(ShowIsSystem));
                // Parameters has no backing field. Raising its name makes bound views call the
                // getter again, which rebuilds the list with the new filter.
                OnPropertyChanged(nameof(Parameters));
            }
        }

        bool showIsProject = true;
        public bool ShowIsProject
        {
            get { return showIsProject; }
            set
            {
                showIsProject = value;
                OnPropertyChanged(nameof(ShowIsProject));
                // As with ShowIsSystem, announcing Parameters forces a rebuild that adds or drops
                // the project parameters.
                OnPropertyChanged(nameof(Parameters));
            }
        }

        /// <summary>
        /// Created on first access of AddParameterCommand and returned from the field afterwards,
        /// so every caller gets the same instance.
        /// </summary>
        ICommand addParameterCommand;

        public ICommand AddParameterCommand
        {
            get
            {
                // CanExecute always returns true, so adding is never disabled here; the name
                // string and this are handed to RelayCommand as given.
                return addParameterCommand ?? (addParameterCommand = new RelayCommand(
                    p => AddParameter(p),
                    p => true, "AddParameterCommand", this));
            }
        }

        /// <summary>
        /// The command argument is not used; FirstItem creates the new parameter and must be
        /// non-null when the command runs.
        /// </summary>
        private void AddParameter(object param)
        {
            FirstItem.AddParameter();
        }

        ICommand removeParameterCommand;
        public ICommand RemoveParameterCommand
        {
            get
            {
                // CanExecute is routed to CanRemoveParameter, so the command is enabled only while
                // the current selection allows removal.
                return removeParameterCommand ?? (removeParameterCommand = new RelayCommand(
                    p => RemoveParameter(p),
                    p => CanRemoveParameter(p), "RemoveParameterCommand", this));
            }
        }

        /// <summary>
        /// Ignores its argument and checks SelectedParameter instead. There must be a selection,
        /// and it must report IsEditable, so non-editable parameters cannot be removed through this
        /// command.
        /// </summary>
        private bool CanRemoveParameter(object param)
        {
            return SelectedParameter != null && SelectedParameter.IsEditable;
        }

        private void RemoveParameter(object param)
        {
            // Removes by the selected wrapper's Name, so FirstItem decides which entry that name
            // matches; SelectedParameter itself is left as it was.
            FirstItem.RemoveParameter(SelectedParameter.Name);
        }

        #region Dash patterns

        /// <summary>
        /// Handed through from FirstItem; null while there is no item.
        /// </summary>
        public ViewModelWrapperCollection<SdDashPatternWrapper> LineDashPatternPresets => FirstItem?.LineDashPatternPresets;

        /// <summary>
        /// Selection consulted by CanRemoveDashPattern and RemoveDashPattern; the view sets it.
        /// </summary>
        SdDashPatternWrapper selectedDashPattern;
        public SdDashPatternWrapper SelectedDashPattern
        {
            get => selectedDashPattern;
            set
            {
                selectedDashPattern = value;
                OnPropertyChanged(nameof(SelectedDashPattern));
            }
        }

        ICommand addDashPatternCommand;
        public ICommand AddDashPatternCommand
        {
            get
            {
                // Created once on first read and cached like the other commands; adding is always
                // allowed.
                return addDashPatternCommand ?? (addDashPatternCommand = new RelayCommand(
                    (p) => AddDashPattern(p),
                    p => true, "AddDashPatternCommand", this));
            }
        }

        /// <summary>
        /// Delegates creation to FirstItem; the command argument is ignored.
        /// </summary>
        private void AddDashPattern(object param)
        {
            FirstItem.AddDashPattern();
        }

        ICommand removeDashPatternCommand;
        public ICommand RemoveDashPatternCommand
        {
            get
            {
                // The method group CanRemoveDashPattern supplies CanExecute, tying enablement to
                // the current selection.
                return removeDashPatternCommand ?? (removeDashPatternCommand = new RelayCommand(
                    (p) => RemoveDashPattern(p),
                    CanRemoveDashPattern, "RemoveDashPatternCommand", this));
            }
        }

        /// <summary>
        /// Patterns flagged IsSystem are kept: the command is enabled only for a selected pattern
        /// that is not a system one.
        /// </summary>
        private bool CanRemoveDashPattern(object obj)
        {
            return SelectedDashPattern != null && !SelectedDashPattern.IsSystem;
        }

        private void RemoveDashPattern(object obj)
        {
            // Removes by the selected pattern's Id; when FirstItem is null the null-conditional
            // call does nothing.
            FirstItem?.RemoveDashPattern(selectedDashPattern.Id);
        }

        ICommand resetDashPatternsCommand;

        public ICommand ResetDashPatternsCommand
        {
            get
            {
                // ResetDashPattern is passed as a method group and can always execute.
                return resetDashPatternsCommand ?? (resetDashPatternsCommand = new RelayCommand(
                    ResetDashPattern,
                    (p) => true, "ResetDashPatternsCommand", this));
            }
        }

        /// <summary>
        /// Asks FirstItem to reset its dash presets; skipped when there is no item.
        /// </summary>
        private void ResetDashPattern(object obj)
        {
            FirstItem?.ResetDashPatterns();
        }

        #endregion

        #region Thickness patterns

        /// <summary>
        /// Thickness presets mirror the dash presets: the same pass-through, selection and
        /// add/remove/reset commands.
        /// </summary>
        public ViewModelWrapperCollection<SdThicknessPatternWrapper> LineThicknessPatternPresets => FirstItem?.LineThicknessPatternPresets;

        /// <summary>
        /// Selection consulted by CanRemoveThicknessPattern and RemoveThicknessPattern.
        /// </summary>
        SdThicknessPatternWrapper selectedThicknessPattern;
        public SdThicknessPatternWrapper SelectedThicknessPattern
        {
            get => selectedThicknessPattern;
            set
            {
                selectedThicknessPattern = value;
                OnPropertyChanged(nameof(SelectedThicknessPattern));
            }
        }

        ICommand addThicknessPatternCommand;
        public ICommand AddThicknessPatternCommand
        {
            get
            {
                // Created once on first read and always executable.
                return addThicknessPatternCommand ?? (addThicknessPatternCommand = new RelayCommand(
                    (p) => AddThicknessPattern(p),
                    p => true, "AddThicknessPatternCommand", this));
            }
        }

        /// <summary>
        /// The argument is ignored, and FirstItem builds the new thickness pattern.
        /// </summary>
        private void AddThicknessPattern(object obj)
        {
            FirstItem.AddThicknessPattern();
        }

        ICommand removeThicknessPatternCommand;
        public ICommand RemoveThicknessPatternCommand
        {
            get
            {
                // Enabled through CanRemoveThicknessPattern, so system presets cannot be removed
                // with it.
                return removeThicknessPatternCommand ?? (removeThicknessPatternCommand = new RelayCommand(
                    (p) => RemoveThicknessPattern(p),
                    CanRemoveThicknessPattern, "RemoveThicknessPatternCommand", this));
            }
        }

        /// <summary>
        /// Requires a selected thickness pattern that is not IsSystem.
        /// </summary>
        private bool CanRemoveThicknessPattern(object obj)
        {
            return SelectedThicknessPattern != null && !SelectedThicknessPattern.IsSystem;
        }

        private void RemoveThicknessPattern(object obj)
        {
            // Removes by the selected wrapper's Id; no call is made when FirstItem is null.
            FirstItem?.RemoveThicknessPattern(SelectedThicknessPattern.Id);
        }

        ICommand resetThicknessPatternsCommand;

        public ICommand ResetThicknessPatternsCommand
        {
            get
            {
                // Reset is always enabled.
                return resetThicknessPatternsCommand ?? (resetThicknessPatternsCommand = new RelayCommand(
                    ResetThicknessPattern,
                    (p) => true, "ResetThicknessPatternsCommand", this));
            }
        }

        private void ResetThicknessPattern(object obj)
        {
            // Delegates the reset to FirstItem and does nothing without an item.
            FirstItem?.ResetThicknessPatterns();
        }

        #endregion

        ICommand refreshTemplatesCommand;
        public ICommand RefreshTemplatesCommand
        {
            get
            {
                // Always executable; each run reloads the template list.
                return refreshTemplatesCommand ?? (refreshTemplatesCommand = new RelayCommand(
                    RefreshTemplates,
                    (p) => true, "RefreshTemplatesCommand", this));
            }
        }

        /// <summary>
        /// Runs FirstItem's refresh first, then starts a new load. The list is replaced only when
        /// that loader reports back through OnTemplatesLoaded.
        /// </summary>
        private void RefreshTemplates(object obj)
        {
            FirstItem?.RefreshTemplates();
            LoadTemplates();
        }

        /// <summary>
        /// Creates a new loader on each call and subscribes before calling GetSchematicTemplates,
        /// so a result raised during that call still reaches OnTemplatesLoaded.
        /// </summary>
        private void LoadTemplates()
        {
            var loader = new TemplatesLoader();
            loader.OnTemplatesLoaded += OnTemplatesLoaded;
            loader.GetSchematicTemplates();
        }

        /// <summary>
        /// Receives the loaded descriptors, swaps them into templates, rebuilds the view, restores
        /// the previous selection and updates ConnectionName, in that order.
        /// </summary>
        private void OnTemplatesLoaded(IEnumerable<FileDescriptor> fileDescriptors)
        {
            // Read before templates is replaced, because the getter resolves the selection against
            // the current list. On the first load templates is null and this is null.
            var oldSelectedTemplate = SelectedTemplateFileDescriptor;
            // ToList copies the descriptors, so later removals and stub additions change only this
            // view model's list.
            templates = fileDescriptors.ToList();
            RefreshTemplatesCollection();

            // Assigning the old descriptor writes its FileName back through SelectedTemplate and
            // announces the selection against the rebuilt view.
            if (oldSelectedTemplate != null)
                SelectedTemplateFileDescriptor = oldSelectedTemplate;

            // ConnectionName takes the LocationName of the first Connection descriptor, or null
            // when there is none. Its private setter raises nothing, so the notification is sent
            // by hand.
            var connectionFile = templates.FirstOrDefault(f => f.Location == TemplateLocation.Connection);
            ConnectionName = connectionFile?.LocationName;
            OnPropertyChanged(nameof(ConnectionName));
        }

        private void RefreshTemplatesCollection()
        {
            // Each call builds a new collection view over templates instead of refreshing the old
            // one, so sorting and grouping are set up from scratch every time.
            Templates = new CollectionViewSource
            {
                Source = templates,
            }.View;

            // Sorts by Location first and DisplayName second, so entries of one location stay
            // together and are ordered by name within it.
            Templates.SortDescriptions.Add(new SortDescription(nameof(FileDescriptor.Location), ListSortDirection.Ascending));
            Templates.SortDescriptions.Add(new SortDescription(nameof(FileDescriptor.DisplayName), ListSortDirection.Ascending));

            // Grouping is added only when both Connection and Local descriptors exist. Example:
            // three local templates give a flat sorted list; one connection and two local
            // templates give two groups.
            if (templates.Any(f => f.Location == TemplateLocation.Connection) &&
                templates.Any(f => f.Location == TemplateLocation.Local) is true)
                Templates.GroupDescriptions.Add(new PropertyGroupDescription(nameof(FileDescriptor.Location)));

            // While the Templates notification is handled, this flag makes
            // SelectedTemplateFileDescriptor's setter ignore writes. A selector that resets its
            // selection while rebinding therefore cannot overwrite SelectedTemplate.
            isTemplatesCollectionUpdating = true;
            OnPropertyChanged(nameof(Templates));
            isTemplatesCollectionUpdating = false;
        }

        /// <summary>
        /// Null until the first load completes; the SelectedTemplateFileDescriptor getter also
        /// removes duplicates from it and adds stubs to it.
        /// </summary>
        List<FileDescriptor> templates; // It's used to store loaded templates

        /// <summary>
        /// True only between the two assignments around the Templates notification.
        /// </summary>
        bool isTemplatesCollectionUpdating;

        /// <summary>
        /// Replaced as a whole by RefreshTemplatesCollection; the private setter raises nothing by
        /// itself.
        /// </summary>
        public ICollectionView Templates { get; private set; }

        public string ConnectionName { get; private set; }

        ICommand browseTemplatesCommand;
        public ICommand BrowseTemplatesCommand
        {
            get
            {
                return browseTemplatesCommand ?? (browseTemplatesCommand = new RelayCommand(
                    (p) => BrowseTemplates(p),
                    (p) => true, "BrowseTemplatesCommand", this));
            }
        }

        /// <summary>
        /// Does nothing without an item. Otherwise it shows a modal open-file dialog seeded with
        /// the current TemplateFileName, FirstItem's TemplatesFolder and its filter.
        /// </summary>
        private void BrowseTemplates(object obj)
        {
            if (FirstItem == null)
                return;

            var openFileDialog = new OpenFileDialog
            {
                FileName = TemplateFileName,
                InitialDirectory = FirstItem?.TemplatesFolder,
                Filter = FirstItem?.AvailableSheetTemplatesFilter,
            };

            // FirstItem is checked again after the modal dialog closes. Only an OK result stores
            // the chosen path in TemplateFileName, which writes it to the data objects.
            if (openFileDialog.ShowDialog() is DialogResult.OK && FirstItem != null)
                TemplateFileName = openFileDialog.FileName;
        }

        #endregion

        #region Common documents properties
        /// <summary>
        /// Handed through from FirstItem; null while there is no item.
        /// </summary>
        public ObservableCollection<SdSelectableObjectWrapper> SelectableObjects => FirstItem?.SelectableObjects;
        #endregion

        #region Shortcuts to the props of common Item.
		[Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore()]
        public override System.Type DataObjectType
        {
            // Reports the data object type this view model works with.
            get
            {
                return typeof(global::Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.SdDocumentDataObject);
            }
        }

		[Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore()]
        public System.Collections.Generic.IEnumerable<global::Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.SdDocumentDataObject> DataObjects
        {
            get
            {
                // Gives a typed view of DataObjectsInternal. Cast is lazy, so an element of
                // another type only throws when the sequence is enumerated.
                return this.DataObjectsInternal == null ?
                    null : ((System.Collections.IEnumerable)this.DataObjectsInternal).Cast<global::Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.SdDocumentDataObject>();
            }
            set
            {
                // Skips the assignment and the notification only when the very same sequence
                // reference is set again; an equal but distinct sequence still counts as a change.
                if (this.DataObjectsInternal == value)
                {
                    return;
                }
                // The explicit cast is a reference conversion, so the stored sequence is the same
                // object as value, not a copy.
                this.DataObjectsInternal = ((System.Collections.Generic.IEnumerable<Melnotro.Designer.InteractiveProperties.Contracts.IDataObject>)(value));
                OnPropertyChanged("DataObjects");
            }
        }


        [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore()]
        public override string DataObjectTypeDisplayName
        {
            // A fixed label, independent of the bound objects.
            get
            {
                return "Document";
            }
        }


        /// <summary>
        /// Gets or sets the GridSize property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double GridSize
        {
            // Reads through GetGridSize, which yields 0 while no data objects are bound.
            get
            {
                return GetGridSize();
            }
            set
            {
                // Re-entry guard: while SetGridSize runs, supressGridSize is true, so a GridSize
                // write triggered by its own change notification is ignored. The finally block
                // clears the flag even if the write throws.
                if ((this.supressGridSize == false))
                {
                    try
                    {
                        this.supressGridSize = true;
                        SetGridSize(value);
                    }
                    finally
                    {
                        this.supressGridSize = false;
                    }
                }
            }
        }
        /// <summary>
        /// Each property below keeps its own flag, so writing one property never blocks a write to
        /// another.
        /// </summary>
        private bool supressGridSize;

        /// <summary>
        /// Gets or sets the GridColor property. 
        /// </summary>		
        public uint GridColor
        {
            // Returns 0 when unbound; the public setter uses the same guarded path as GridSize.
            get
            {
                return GetGridColor();
            }
            set
            {
                if ((this.supressGridColor == false))
                {
                    try
                    {
                        this.supressGridColor = true;
                        SetGridColor(value);
                    }
                    finally
                    {
                        this.supressGridColor = false;
                    }
                }
            }
        }
        private bool supressGridColor;

        /// <summary>
        /// Gets or sets the ShowGrid property. 
        /// </summary>		
        public bool ShowGrid
        {
            // Reads false while nothing is bound, so the grid reports as hidden until data objects
            // arrive.
            get
            {
                return GetShowGrid();
            }
            set
            {
                if ((this.supressShowGrid == false))
                {
                    try
                    {
                        this.supressShowGrid = true;
                        SetShowGrid(value);
                    }
                    finally
                    {
                        this.supressShowGrid = false;
                    }
                }
            }
        }
        private bool supressShowGrid;

        /// <summary>
        /// Gets or sets the SnapEnabled property. 
        /// </summary>		
        public bool SnapEnabled
        {
            // False when unbound; writes go through SetSnapEnabled under supressSnapEnabled.
            get
            {
                return GetSnapEnabled();
            }
            set
            {
                if ((this.supressSnapEnabled == false))
                {
                    try
                    {
                        this.supressSnapEnabled = true;
                        SetSnapEnabled(value);
                    }
                    finally
                    {
                        this.supressSnapEnabled = false;
                    }
                }
            }
        }
        private bool supressSnapEnabled;

        /// <summary>
        /// Gets or sets the SnapDistance property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double SnapDistance
        {
            // 0 when unbound; a write made from inside its own notification is skipped.
            get
            {
                return GetSnapDistance();
            }
            set
            {
                if ((this.supressSnapDistance == false))
                {
                    try
                    {
                        this.supressSnapDistance = true;
                        SetSnapDistance(value);
                    }
                    finally
                    {
                        this.supressSnapDistance = false;
                    }
                }
            }
        }
        private bool supressSnapDistance;

        /// <summary>
        /// Gets or sets the DocumentFont property. 
        /// </summary>		
        public Rt_SystemDesign.FontStyle DocumentFont
        {
            // default(FontStyle) while no data objects are bound; a nested set during its own
            // notification is blocked by supressDocumentFont.
            get
            {
                return GetDocumentFont();
            }
            set
            {
                if ((this.supressDocumentFont == false))
                {
                    try
                    {
                        this.supressDocumentFont = true;
                        SetDocumentFont(value);
                    }
                    finally
                    {
                        this.supressDocumentFont = false;
                    }
                }
            }
        }
        private bool supressDocumentFont;

        /// <summary>
        /// Gets or sets the SheetBorderColor property. 
        /// </summary>		
        public uint SheetBorderColor
        {
            // A plain uint passed to and from the data objects unchanged; 0 when unbound.
            get
            {
                return GetSheetBorderColor();
            }
            set
            {
                if ((this.supressSheetBorderColor == false))
                {
                    try
                    {
                        this.supressSheetBorderColor = true;
                        SetSheetBorderColor(value);
                    }
                    finally
                    {
                        this.supressSheetBorderColor = false;
                    }
                }
            }
        }
        private bool supressSheetBorderColor;

        /// <summary>
        /// Gets or sets the SheetColor property. 
        /// </summary>		
        public uint SheetColor
        {
            // 0 when unbound; nested sets raised from its notification are dropped.
            get
            {
                return GetSheetColor();
            }
            set
            {
                if ((this.supressSheetColor == false))
                {
                    try
                    {
                        this.supressSheetColor = true;
                        SetSheetColor(value);
                    }
                    finally
                    {
                        this.supressSheetColor = false;
                    }
                }
            }
        }
        private bool supressSheetColor;

        /// <summary>
        /// Gets or sets the PrimaryNominal property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> PrimaryNominal
        {
            // Null when unbound. Null is also a valid value to write and is passed on as null.
            get
            {
                return GetPrimaryNominal();
            }
            set
            {
                if ((this.supressPrimaryNominal == false))
                {
                    try
                    {
                        this.supressPrimaryNominal = true;
                        SetPrimaryNominal(value);
                    }
                    finally
                    {
                        this.supressPrimaryNominal = false;
                    }
                }
            }
        }
        private bool supressPrimaryNominal;

        /// <summary>
        /// Gets or sets the PrimaryTolerance property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> PrimaryTolerance
        {
            // Same nullable pair shape as PrimaryNominal; null while nothing is bound.
            get
            {
                return GetPrimaryTolerance();
            }
            set
            {
                if ((this.supressPrimaryTolerance == false))
                {
                    try
                    {
                        this.supressPrimaryTolerance = true;
                        SetPrimaryTolerance(value);
                    }
                    finally
                    {
                        this.supressPrimaryTolerance = false;
                    }
                }
            }
        }
        private bool supressPrimaryTolerance;

        /// <summary>
        /// Gets or sets the DualNominal property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> DualNominal
        {
            // Null while unbound; guarded by supressDualNominal.
            get
            {
                return GetDualNominal();
            }
            set
            {
                if ((this.supressDualNominal == false))
                {
                    try
                    {
                        this.supressDualNominal = true;
                        SetDualNominal(value);
                    }
                    finally
                    {
                        this.supressDualNominal = false;
                    }
                }
            }
        }
        private bool supressDualNominal;

        /// <summary>
        /// Gets or sets the DualTolerance property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> DualTolerance
        {
            // Null while unbound; guarded by supressDualTolerance.
            get
            {
                return GetDualTolerance();
            }
            set
            {
                if ((this.supressDualTolerance == false))
                {
                    try
                    {
                        this.supressDualTolerance = true;
                        SetDualTolerance(value);
                    }
                    finally
                    {
                        this.supressDualTolerance = false;
                    }
                }
            }
        }
        private bool supressDualTolerance;

        /// <summary>
        /// Gets or sets the DecimalSeparator property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> DecimalSeparator
        {
            // Null while unbound; writes of null are passed on unchanged.
            get
            {
                return GetDecimalSeparator();
            }
            set
            {
                if ((this.supressDecimalSeparator == false))
                {
                    try
                    {
                        this.supressDecimalSeparator = true;
                        SetDecimalSeparator(value);
                    }
                    finally
                    {
                        this.supressDecimalSeparator = false;
                    }
                }
            }
        }
        private bool supressDecimalSeparator;

        /// <summary>
        /// Gets or sets the Origin property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> Origin
        {
            // Null while unbound; guarded by supressOrigin.
            get
            {
                return GetOrigin();
            }
            set
            {
                if ((this.supressOrigin == false))
                {
                    try
                    {
                        this.supressOrigin = true;
                        SetOrigin(value);
                    }
                    finally
                    {
                        this.supressOrigin = false;
                    }
                }
            }
        }
        private bool supressOrigin;

        /// <summary>
        /// Gets or sets the LetterPosition property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> LetterPosition
        {
            // Null while unbound; guarded by supressLetterPosition.
            get
            {
                return GetLetterPosition();
            }
            set
            {
                if ((this.supressLetterPosition == false))
                {
                    try
                    {
                        this.supressLetterPosition = true;
                        SetLetterPosition(value);
                    }
                    finally
                    {
                        this.supressLetterPosition = false;
                    }
                }
            }
        }
        private bool supressLetterPosition;

        /// <summary>
        /// Gets or sets the IterateZones property. 
        /// </summary>		
        public bool IterateZones
        {
            // False when unbound; guarded by supressIterateZones.
            get
            {
                return GetIterateZones();
            }
            set
            {
                if ((this.supressIterateZones == false))
                {
                    try
                    {
                        this.supressIterateZones = true;
                        SetIterateZones(value);
                    }
                    finally
                    {
                        this.supressIterateZones = false;
                    }
                }
            }
        }
        private bool supressIterateZones;

        /// <summary>
        /// Gets or sets the ShowZones property. 
        /// </summary>		
        public bool ShowZones
        {
            // False when unbound, so zones read as hidden until data objects are bound.
            get
            {
                return GetShowZones();
            }
            set
            {
                if ((this.supressShowZones == false))
                {
                    try
                    {
                        this.supressShowZones = true;
                        SetShowZones(value);
                    }
                    finally
                    {
                        this.supressShowZones = false;
                    }
                }
            }
        }
        private bool supressShowZones;

        /// <summary>
        /// Gets or sets the HorizontalZoneCount property. 
        /// </summary>		
        public int HorizontalZoneCount
        {
            // 0 when unbound. No range check happens here, so any int, including zero or a
            // negative one, reaches SetHorizontalZoneCount.
            get
            {
                return GetHorizontalZoneCount();
            }
            set
            {
                if ((this.supressHorizontalZoneCount == false))
                {
                    try
                    {
                        this.supressHorizontalZoneCount = true;
                        SetHorizontalZoneCount(value);
                    }
                    finally
                    {
                        this.supressHorizontalZoneCount = false;
                    }
                }
            }
        }
        private bool supressHorizontalZoneCount;

        /// <summary>
        /// Gets or sets the VerticalZoneCount property. 
        /// </summary>		
        public int VerticalZoneCount
        {
            // 0 when unbound; like the horizontal count, whatever int arrives is written as given.
            get
            {
                return GetVerticalZoneCount();
            }
            set
            {
                if ((this.supressVerticalZoneCount == false))
                {
                    try
                    {
                        this.supressVerticalZoneCount = true;
                        SetVerticalZoneCount(value);
                    }
                    finally
                    {
                        this.supressVerticalZoneCount = false;
                    }
                }
            }
        }
        private bool supressVerticalZoneCount;

        /// <summary>
        /// Gets or sets the TopMargin property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double TopMargin
        {
            // 0 when unbound; the value is written as given, with no range check in this view
            // model.
            get
            {
                return GetTopMargin();
            }
            set
            {
                if ((this.supressTopMargin == false))
                {
                    try
                    {
                        this.supressTopMargin = true;
                        SetTopMargin(value);
                    }
                    finally
                    {
                        this.supressTopMargin = false;
                    }
                }
            }
        }
        private bool supressTopMargin;

        /// <summary>
        /// Gets or sets the LeftMargin property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double LeftMargin
        {
            // 0 when unbound; same guarded write path as the other margins.
            get
            {
                return GetLeftMargin();
            }
            set
            {
                if ((this.supressLeftMargin == false))
                {
                    try
                    {
                        this.supressLeftMargin = true;
                        SetLeftMargin(value);
                    }
                    finally
                    {
                        this.supressLeftMargin = false;
                    }
                }
            }
        }
        private bool supressLeftMargin;

        /// <summary>
        /// Gets or sets the RightMargin property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double RightMargin
        {
            // 0 when unbound; same guarded write path as the other margins.
            get
            {
                return GetRightMargin();
            }
            set
            {
                if ((this.supressRightMargin == false))
                {
                    try
                    {
                        this.supressRightMargin = true;
                        SetRightMargin(value);
                    }
                    finally
                    {
                        this.supressRightMargin = false;
                    }
                }
            }
        }
        private bool supressRightMargin;

        /// <summary>
        /// Gets or sets the BottomMargin property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double BottomMargin
        {
            // 0 when unbound; same guarded write path as the other margins.
            get
            {
                return GetBottomMargin();
            }
            set
            {
                if ((this.supressBottomMargin == false))
                {
                    try
                    {
                        this.supressBottomMargin = true;
                        SetBottomMargin(value);
                    }
                    finally
                    {
                        this.supressBottomMargin = false;
                    }
                }
            }
        }
        private bool supressBottomMargin;

        /// <summary>
        /// The three Is*OptionsType properties have no setters, so bindings keep their old values
        /// unless their names are raised after SizingMode changes.
        /// </summary>
        private void OnSizingModeChanged()
        {
            OnPropertyChanged(nameof(IsStandardOptionsType));
            OnPropertyChanged(nameof(IsCustomOptionsType));
            OnPropertyChanged(nameof(IsTemplateOptionsType));
        }

        /// <summary>
        /// Gets or sets the SizingMode property. 
        /// </summary>		
        public Rt_SystemDesign.SheetSizingMode SizingMode
        {
            // default(SheetSizingMode) when unbound; the three Is*OptionsType flags compare
            // against this result.
            get
            {
                return GetSizingMode();
            }
            set
            {
                if ((this.supressSizingMode == false))
                {
                    try
                    {
                        this.supressSizingMode = true;
                        SetSizingMode(value);
                    }
                    finally
                    {
                        this.supressSizingMode = false;
                    }
                    // Placed after finally and inside the unsuppressed branch. The derived flags
                    // are re-announced once per outer write, not for a nested write, and not when
                    // SetSizingMode throws.
                    OnSizingModeChanged();
                }
            }
        }
        private bool supressSizingMode;

        /// <summary>
        /// Gets or sets the SheetWidth property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double SheetWidth
        {
            // 0 when unbound; written as given under supressSheetWidth.
            get
            {
                return GetSheetWidth();
            }
            set
            {
                if ((this.supressSheetWidth == false))
                {
                    try
                    {
                        this.supressSheetWidth = true;
                        SetSheetWidth(value);
                    }
                    finally
                    {
                        this.supressSheetWidth = false;
                    }
                }
            }
        }
        private bool supressSheetWidth;

        /// <summary>
        /// Gets or sets the SheetHeight property. 
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("SystemDesignUnitValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing()]
        public double SheetHeight
        {
            // 0 when unbound; written as given under supressSheetHeight.
            get
            {
                return GetSheetHeight();
            }
            set
            {
                if ((this.supressSheetHeight == false))
                {
                    try
                    {
                        this.supressSheetHeight = true;
                        SetSheetHeight(value);
                    }
                    finally
                    {
                        this.supressSheetHeight = false;
                    }
                }
            }
        }
        private bool supressSheetHeight;

        /// <summary>
        /// Gets or sets the StandartSheetTemplate property. 
        /// </summary>		
        public System.Nullable<Rt_SystemDesign.KeyValuePair> StandartSheetTemplate
        {
            // Null when unbound; guarded by supressStandartSheetTemplate.
            get
            {
                return GetStandartSheetTemplate();
            }
            set
            {
                if ((this.supressStandartSheetTemplate == false))
                {
                    try
                    {
                        this.supressStandartSheetTemplate = true;
                        SetStandartSheetTemplate(value);
                    }
                    finally
                    {
                        this.supressStandartSheetTemplate = false;
                    }
                }
            }
        }
        private bool supressStandartSheetTemplate;

        /// <summary>
        /// Gets or sets the TemplateFileName property. 
        /// 
        /// Name of the custom template file.
        /// </summary>		
        public string TemplateFileName
        {
            // Null when unbound. BrowseTemplates seeds its dialog with this value and stores the
            // picked path back here.
            get
            {
                return GetTemplateFileName();
            }
            set
            {
                if ((this.supressTemplateFileName == false))
                {
                    try
                    {
                        this.supressTemplateFileName = true;
                        SetTemplateFileName(value);
                    }
                    finally
                    {
                        this.supressTemplateFileName = false;
                    }
                }
            }
        }
        private bool supressTemplateFileName;

        public FileDescriptor SelectedTemplateFileDescriptor
        {
            // The getter has side effects: it may remove duplicate descriptors from templates or
            // add a stub to it, and it then rebuilds Templates.
            get
            {
                // Null while no template list has arrived or no template name is selected.
                if (templates == null || string.IsNullOrEmpty(SelectedTemplate))
                    return null;

                // Matches on FileName ignoring case, so "a.tpl" and "A.TPL" count as the same
                // template.
                var suitableDescriptors = templates.Where(f => string.Equals(SelectedTemplate, f.FileName, StringComparison.OrdinalIgnoreCase)).ToList();

                // Prefers the first matching descriptor whose IsStub is false.
                var actualDescriptor = suitableDescriptors.FirstOrDefault(f => f.IsStub is false);

                // When there are several matches and a non-stub is present, every other match is
                // removed from templates and the view is rebuilt. Example: a stub and a non-stub
                // both named a.tpl leave only the non-stub.
                if (suitableDescriptors.Count > 1 && actualDescriptor != null)
                {
                    suitableDescriptors.Remove(actualDescriptor);

                    foreach (var oldDescriptor in suitableDescriptors)
                        templates.Remove(oldDescriptor);

                    RefreshTemplatesCollection();
                }

                // Returns the non-stub when there is one; when only stubs match, the first of them
                // is returned.
                if (actualDescriptor != null)
                    return actualDescriptor;
                else if (suitableDescriptors.Count > 0)
                {
                    return suitableDescriptors[0];
                }
                else
                {
                    // With no match at all, a stub is created for the name, added to templates and
                    // the view rebuilt, so the returned value is also an item of Templates.
                    var stub = FileDescriptor.CreateStub(SelectedTemplate);
                    templates.Add(stub);
                    RefreshTemplatesCollection();
                    return stub;
                }
            }
            set
            {
                // Writes arriving while RefreshTemplatesCollection announces Templates are
                // ignored.
                if (isTemplatesCollectionUpdating)
                    return;

                // Stores only the FileName, and a null descriptor clears SelectedTemplate. The
                // name goes through the SelectedTemplate setter and so reaches the data objects.
                SelectedTemplate = value?.FileName;
                OnPropertyChanged(nameof(SelectedTemplateFileDescriptor));
            }
        }

        /// <summary>
        /// Lets views bound to the descriptor follow changes of the SelectedTemplate string,
        /// including changes made from code.
        /// </summary>
        private void OnSelectedTemplateChanged()
        {
            OnPropertyChanged(nameof(SelectedTemplateFileDescriptor));
        }

        /// <summary>
        /// Gets or sets the SelectedTemplate property. 
        /// 
        /// Selected template.
        /// </summary>		
        public string SelectedTemplate
        {
            // Null when unbound, which makes SelectedTemplateFileDescriptor return null.
            get
            {
                return GetSelectedTemplate();
            }
            set
            {
                if ((this.supressSelectedTemplate == false))
                {
                    try
                    {
                        this.supressSelectedTemplate = true;
                        SetSelectedTemplate(value);
                    }
                    finally
                    {
                        this.supressSelectedTemplate = false;
                    }
                    // Announces SelectedTemplateFileDescriptor after the outer write only, so
                    // bound selectors re-read the descriptor for the new name.
                    OnSelectedTemplateChanged();
                }
            }
        }
        private bool supressSelectedTemplate;
        #endregion

        /// <summary>
        /// Gets current value of the GridSize property.
        /// </summary>
        private double GetGridSize()
        {
            // With no data objects nothing is read and 0 is returned. Otherwise the value is
            // fetched by name and unboxed. Unboxing does not convert, so the stored value must be
            // a boxed double; a boxed int or a null would throw.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("GridSize");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new GridSize value.
        /// </summary>
        private void SetGridSize(double newValue)
        {
            // Writes by name, then raises the same name. The notification is sent even when the
            // value did not change, and a nested write it triggers is stopped by the public
            // setter's guard.
            this.SetDataObjectPropertyValue("GridSize", newValue);
            OnPropertyChanged("GridSize");
        }

        /// <summary>
        /// Gets current value of the GridColor property.
        /// </summary>
        private uint GetGridColor()
        {
            // Returns 0 when unbound. The value must be boxed as uint exactly, so a boxed int,
            // even a small positive one, fails the cast.
            if ((this.DataObjectsInternal == null))
            {
                return default(uint);
            }
            object val = this.GetDataObjectPropertyValue("GridColor");
            return ((uint)(val));
        }

        /// <summary>
        /// Sets new GridColor value.
        /// </summary>
        private void SetGridColor(uint newValue)
        {
            // Raises "GridColor" after the write, so bindings read the value back through
            // GetGridColor.
            this.SetDataObjectPropertyValue("GridColor", newValue);
            OnPropertyChanged("GridColor");
        }

        /// <summary>
        /// Gets current value of the ShowGrid property.
        /// </summary>
        private bool GetShowGrid()
        {
            // False when unbound; otherwise the stored value must be a boxed bool.
            if ((this.DataObjectsInternal == null))
            {
                return default(bool);
            }
            object val = this.GetDataObjectPropertyValue("ShowGrid");
            return ((bool)(val));
        }

        /// <summary>
        /// Sets new ShowGrid value.
        /// </summary>
        private void SetShowGrid(bool newValue)
        {
            // The value is written before the notification, so listeners that re-read ShowGrid
            // during it see the new value.
            this.SetDataObjectPropertyValue("ShowGrid", newValue);
            OnPropertyChanged("ShowGrid");
        }

        /// <summary>
        /// Gets current value of the SnapEnabled property.
        /// </summary>
        private bool GetSnapEnabled()
        {
            // False when unbound; a null stored value would make the bool unboxing throw.
            if ((this.DataObjectsInternal == null))
            {
                return default(bool);
            }
            object val = this.GetDataObjectPropertyValue("SnapEnabled");
            return ((bool)(val));
        }

        /// <summary>
        /// Sets new SnapEnabled value.
        /// </summary>
        private void SetSnapEnabled(bool newValue)
        {
            // The same literal is used for reading, writing and notifying, so renaming the public
            // property means changing all three places.
            this.SetDataObjectPropertyValue("SnapEnabled", newValue);
            OnPropertyChanged("SnapEnabled");
        }

        /// <summary>
        /// Gets current value of the SnapDistance property.
        /// </summary>
        private double GetSnapDistance()
        {
            // 0 when unbound; the stored value must be a boxed double.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("SnapDistance");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new SnapDistance value.
        /// </summary>
        private void SetSnapDistance(double newValue)
        {
            // A binding that writes back during this notification hits the guard in the
            // SnapDistance setter and is skipped.
            this.SetDataObjectPropertyValue("SnapDistance", newValue);
            OnPropertyChanged("SnapDistance");
        }

        /// <summary>
        /// Gets current value of the DocumentFont property.
        /// </summary>
        private Rt_SystemDesign.FontStyle GetDocumentFont()
        {
            // Returns default(FontStyle) when unbound; otherwise casts the stored object to
            // FontStyle.
            if ((this.DataObjectsInternal == null))
            {
                return default(Rt_SystemDesign.FontStyle);
            }
            object val = this.GetDataObjectPropertyValue("DocumentFont");
            return ((Rt_SystemDesign.FontStyle)(val));
        }

        /// <summary>
        /// Sets new DocumentFont value.
        /// </summary>
        private void SetDocumentFont(Rt_SystemDesign.FontStyle newValue)
        {
            // Passes the FontStyle value to the data objects as given; nothing is validated here.
            this.SetDataObjectPropertyValue("DocumentFont", newValue);
            OnPropertyChanged("DocumentFont");
        }

        /// <summary>
        /// Gets current value of the SheetBorderColor property.
        /// </summary>
        private uint GetSheetBorderColor()
        {
            // 0 when unbound; unboxing requires a stored uint.
            if ((this.DataObjectsInternal == null))
            {
                return default(uint);
            }
            object val = this.GetDataObjectPropertyValue("SheetBorderColor");
            return ((uint)(val));
        }

        /// <summary>
        /// Sets new SheetBorderColor value.
        /// </summary>
        private void SetSheetBorderColor(uint newValue)
        {
            // Raises "SheetBorderColor" once per call, after the value is written.
            this.SetDataObjectPropertyValue("SheetBorderColor", newValue);
            OnPropertyChanged("SheetBorderColor");
        }

        /// <summary>
        /// Gets current value of the SheetColor property.
        /// </summary>
        private uint GetSheetColor()
        {
            // 0 when unbound; any boxed type other than uint fails the cast.
            if ((this.DataObjectsInternal == null))
            {
                return default(uint);
            }
            object val = this.GetDataObjectPropertyValue("SheetColor");
            return ((uint)(val));
        }

        /// <summary>
        /// Sets new SheetColor value.
        /// </summary>
        private void SetSheetColor(uint newValue)
        {
            // Writes first, then raises "SheetColor" so bindings re-read it through the getter.
            this.SetDataObjectPropertyValue("SheetColor", newValue);
            OnPropertyChanged("SheetColor");
        }

        /// <summary>
        /// Gets current value of the PrimaryNominal property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetPrimaryNominal()
        {
            // Null when unbound. A stored null unboxes to a Nullable without a value and a boxed
            // KeyValuePair to one with a value, so both are valid reads.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("PrimaryNominal");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new PrimaryNominal value.
        /// </summary>
        private void SetPrimaryNominal(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // A null newValue is passed on unchanged before the notification.
            this.SetDataObjectPropertyValue("PrimaryNominal", newValue);
            OnPropertyChanged("PrimaryNominal");
        }

        /// <summary>
        /// Gets current value of the PrimaryTolerance property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetPrimaryTolerance()
        {
            // The same unboxing rules apply as in GetPrimaryNominal: a stored null or a boxed
            // KeyValuePair both read back; null when unbound.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("PrimaryTolerance");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new PrimaryTolerance value.
        /// </summary>
        private void SetPrimaryTolerance(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Raises "PrimaryTolerance" after storing the value, null included.
            this.SetDataObjectPropertyValue("PrimaryTolerance", newValue);
            OnPropertyChanged("PrimaryTolerance");
        }

        /// <summary>
        /// Gets current value of the DualNominal property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetDualNominal()
        {
            // Null when unbound; a stored null becomes a Nullable without a value.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("DualNominal");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new DualNominal value.
        /// </summary>
        private void SetDualNominal(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Writes by name and raises "DualNominal"; null is allowed.
            this.SetDataObjectPropertyValue("DualNominal", newValue);
            OnPropertyChanged("DualNominal");
        }

        /// <summary>
        /// Gets current value of the DualTolerance property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetDualTolerance()
        {
            // Null when unbound; a stored value of any type other than KeyValuePair fails the
            // unboxing cast.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("DualTolerance");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new DualTolerance value.
        /// </summary>
        private void SetDualTolerance(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Writes by name and raises "DualTolerance"; null is allowed.
            this.SetDataObjectPropertyValue("DualTolerance", newValue);
            OnPropertyChanged("DualTolerance");
        }

        /// <summary>
        /// Gets current value of the DecimalSeparator property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetDecimalSeparator()
        {
            // Null when unbound; the same nullable unboxing as the other option pairs.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("DecimalSeparator");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new DecimalSeparator value.
        /// </summary>
        private void SetDecimalSeparator(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Writes by name and raises "DecimalSeparator" once.
            this.SetDataObjectPropertyValue("DecimalSeparator", newValue);
            OnPropertyChanged("DecimalSeparator");
        }

        /// <summary>
        /// Gets current value of the Origin property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetOrigin()
        {
            // Null when unbound; a stored null reads back as no value.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("Origin");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new Origin value.
        /// </summary>
        private void SetOrigin(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Writes by name and raises "Origin" after the write.
            this.SetDataObjectPropertyValue("Origin", newValue);
            OnPropertyChanged("Origin");
        }

        /// <summary>
        /// Gets current value of the LetterPosition property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetLetterPosition()
        {
            // Null when unbound; the same nullable unboxing as Origin.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("LetterPosition");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new LetterPosition value.
        /// </summary>
        private void SetLetterPosition(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Writes by name and raises "LetterPosition" after the write.
            this.SetDataObjectPropertyValue("LetterPosition", newValue);
            OnPropertyChanged("LetterPosition");
        }

        /// <summary>
        /// Gets current value of the IterateZones property.
        /// </summary>
        private bool GetIterateZones()
        {
            // False when unbound; the stored value must be a boxed bool.
            if ((this.DataObjectsInternal == null))
            {
                return default(bool);
            }
            object val = this.GetDataObjectPropertyValue("IterateZones");
            return ((bool)(val));
        }

        /// <summary>
        /// Sets new IterateZones value.
        /// </summary>
        private void SetIterateZones(bool newValue)
        {
            // Raises "IterateZones" after writing, whether or not the value changed.
            this.SetDataObjectPropertyValue("IterateZones", newValue);
            OnPropertyChanged("IterateZones");
        }

        /// <summary>
        /// Gets current value of the ShowZones property.
        /// </summary>
        private bool GetShowZones()
        {
            // False when unbound; a null stored value would make the unboxing throw.
            if ((this.DataObjectsInternal == null))
            {
                return default(bool);
            }
            object val = this.GetDataObjectPropertyValue("ShowZones");
            return ((bool)(val));
        }

        /// <summary>
        /// Sets new ShowZones value.
        /// </summary>
        private void SetShowZones(bool newValue)
        {
            // Raises "ShowZones" after writing, whether or not the value changed.
            this.SetDataObjectPropertyValue("ShowZones", newValue);
            OnPropertyChanged("ShowZones");
        }

        /// <summary>
        /// Gets current value of the HorizontalZoneCount property.
        /// </summary>
        private int GetHorizontalZoneCount()
        {
            // 0 when unbound; the stored value must be a boxed int, not a long or a short.
            if ((this.DataObjectsInternal == null))
            {
                return default(int);
            }
            object val = this.GetDataObjectPropertyValue("HorizontalZoneCount");
            return ((int)(val));
        }

        /// <summary>
        /// Sets new HorizontalZoneCount value.
        /// </summary>
        private void SetHorizontalZoneCount(int newValue)
        {
            // Writes the count as given, then raises "HorizontalZoneCount".
            this.SetDataObjectPropertyValue("HorizontalZoneCount", newValue);
            OnPropertyChanged("HorizontalZoneCount");
        }

        /// <summary>
        /// Gets current value of the VerticalZoneCount property.
        /// </summary>
        private int GetVerticalZoneCount()
        {
            // 0 when unbound; the stored value must be a boxed int.
            if ((this.DataObjectsInternal == null))
            {
                return default(int);
            }
            object val = this.GetDataObjectPropertyValue("VerticalZoneCount");
            return ((int)(val));
        }

        /// <summary>
        /// Sets new VerticalZoneCount value.
        /// </summary>
        private void SetVerticalZoneCount(int newValue)
        {
            // Writes the count as given, then raises "VerticalZoneCount".
            this.SetDataObjectPropertyValue("VerticalZoneCount", newValue);
            OnPropertyChanged("VerticalZoneCount");
        }

        /// <summary>
        /// Gets current value of the TopMargin property.
        /// </summary>
        private double GetTopMargin()
        {
            // 0 when unbound; the stored value must be a boxed double.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("TopMargin");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new TopMargin value.
        /// </summary>
        private void SetTopMargin(double newValue)
        {
            // Writes by name, then raises "TopMargin".
            this.SetDataObjectPropertyValue("TopMargin", newValue);
            OnPropertyChanged("TopMargin");
        }

        /// <summary>
        /// Gets current value of the LeftMargin property.
        /// </summary>
        private double GetLeftMargin()
        {
            // 0 when unbound; a boxed float or int would fail the double unboxing.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("LeftMargin");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new LeftMargin value.
        /// </summary>
        private void SetLeftMargin(double newValue)
        {
            // Writes by name, then raises "LeftMargin".
            this.SetDataObjectPropertyValue("LeftMargin", newValue);
            OnPropertyChanged("LeftMargin");
        }

        /// <summary>
        /// Gets current value of the RightMargin property.
        /// </summary>
        private double GetRightMargin()
        {
            // 0 when unbound; the stored value must be a boxed double.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("RightMargin");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new RightMargin value.
        /// </summary>
        private void SetRightMargin(double newValue)
        {
            // Writes by name, then raises "RightMargin".
            this.SetDataObjectPropertyValue("RightMargin", newValue);
            OnPropertyChanged("RightMargin");
        }

        /// <summary>
        /// Gets current value of the BottomMargin property.
        /// </summary>
        private double GetBottomMargin()
        {
            // 0 when unbound; the stored value must be a boxed double.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("BottomMargin");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new BottomMargin value.
        /// </summary>
        private void SetBottomMargin(double newValue)
        {
            // Writes by name, then raises "BottomMargin".
            this.SetDataObjectPropertyValue("BottomMargin", newValue);
            OnPropertyChanged("BottomMargin");
        }

        /// <summary>
        /// Gets current value of the SizingMode property.
        /// </summary>
        private Rt_SystemDesign.SheetSizingMode GetSizingMode()
        {
            // default(SheetSizingMode) when unbound; otherwise unboxes the stored value to
            // SheetSizingMode.
            if ((this.DataObjectsInternal == null))
            {
                return default(Rt_SystemDesign.SheetSizingMode);
            }
            object val = this.GetDataObjectPropertyValue("SizingMode");
            return ((Rt_SystemDesign.SheetSizingMode)(val));
        }

        /// <summary>
        /// Sets new SizingMode value.
        /// </summary>
        private void SetSizingMode(Rt_SystemDesign.SheetSizingMode newValue)
        {
            // Raises only "SizingMode"; the derived flags are announced by the public setter
            // afterwards.
            this.SetDataObjectPropertyValue("SizingMode", newValue);
            OnPropertyChanged("SizingMode");
        }

        /// <summary>
        /// Gets current value of the SheetWidth property.
        /// </summary>
        private double GetSheetWidth()
        {
            // 0 when unbound; the stored value must be a boxed double.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("SheetWidth");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new SheetWidth value.
        /// </summary>
        private void SetSheetWidth(double newValue)
        {
            // Writes by name, then raises "SheetWidth".
            this.SetDataObjectPropertyValue("SheetWidth", newValue);
            OnPropertyChanged("SheetWidth");
        }

        /// <summary>
        /// Gets current value of the SheetHeight property.
        /// </summary>
        private double GetSheetHeight()
        {
            // 0 when unbound; the stored value must be a boxed double.
            if ((this.DataObjectsInternal == null))
            {
                return default(double);
            }
            object val = this.GetDataObjectPropertyValue("SheetHeight");
            return ((double)(val));
        }

        /// <summary>
        /// Sets new SheetHeight value.
        /// </summary>
        private void SetSheetHeight(double newValue)
        {
            // Writes by name, then raises "SheetHeight".
            this.SetDataObjectPropertyValue("SheetHeight", newValue);
            OnPropertyChanged("SheetHeight");
        }

        /// <summary>
        /// Gets current value of the StandartSheetTemplate property.
        /// </summary>
        private System.Nullable<Rt_SystemDesign.KeyValuePair> GetStandartSheetTemplate()
        {
            // Null when unbound; a stored null becomes a Nullable without a value.
            if ((this.DataObjectsInternal == null))
            {
                return default(System.Nullable<Rt_SystemDesign.KeyValuePair>);
            }
            object val = this.GetDataObjectPropertyValue("StandartSheetTemplate");
            return ((System.Nullable<Rt_SystemDesign.KeyValuePair>)(val));
        }

        /// <summary>
        /// Sets new StandartSheetTemplate value.
        /// </summary>
        private void SetStandartSheetTemplate(System.Nullable<Rt_SystemDesign.KeyValuePair> newValue)
        {
            // Writes by name and raises "StandartSheetTemplate"; null is allowed.
            this.SetDataObjectPropertyValue("StandartSheetTemplate", newValue);
            OnPropertyChanged("StandartSheetTemplate");
        }

        /// <summary>
        /// Gets current value of the TemplateFileName property.
        /// </summary>
        private string GetTemplateFileName()
        {
            // Null when unbound. The stored object is cast as a reference, so null stays null and
            // a non-string value throws.
            if ((this.DataObjectsInternal == null))
            {
                return default(string);
            }
            object val = this.GetDataObjectPropertyValue("TemplateFileName");
            return ((string)(val));
        }

        /// <summary>
        /// Sets new TemplateFileName value.
        /// </summary>
        private void SetTemplateFileName(string newValue)
        {
            // Reached both for paths picked in BrowseTemplates and for direct edits of
            // TemplateFileName.
            this.SetDataObjectPropertyValue("TemplateFileName", newValue);
            OnPropertyChanged("TemplateFileName");
        }

        /// <summary>
        /// Gets current value of the SelectedTemplate property.
        /// </summary>
        private string GetSelectedTemplate()
        {
            // Null when unbound. SelectedTemplateFileDescriptor matches this name against
            // templates, ignoring case.
            if ((this.DataObjectsInternal == null))
            {
                return default(string);
            }
            object val = this.GetDataObjectPropertyValue("SelectedTemplate");
            return ((string)(val));
        }

        /// <summary>
        /// Sets new SelectedTemplate value.
        /// </summary>
        private void SetSelectedTemplate(string newValue)
        {
            // Raises "SelectedTemplate"; the public setter then announces
            // SelectedTemplateFileDescriptor.
            this.SetDataObjectPropertyValue("SelectedTemplate", newValue);
            OnPropertyChanged("SelectedTemplate");
        }
    }
}
