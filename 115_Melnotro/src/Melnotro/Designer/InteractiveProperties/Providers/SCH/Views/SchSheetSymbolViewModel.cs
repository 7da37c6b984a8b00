/*
 * Backs the property panel for schematic sheet symbols: the symbol properties are read from and
 * written to the current set of sheet symbol data objects through the base class's
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue, and each of those setters raises its
 * change notification after writing. A per-property boolean flag makes a setter ignore a nested
 * assignment to the same property while the first one is still running. A sheet entry collection
 * view model and a vault source view model are created once in the constructor and refreshed on
 * every reload, and the entry selection is saved and restored around the base reload. The
 * file-name font wrapper is unregistered before the data objects change and registered again
 * afterwards, and file selection and navigation act on every selected symbol at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Besides the symbol properties, the class exposes the selected symbols as vault item
    /// revisions, a sheet entry collection, a parameter collection from the base class, and
    /// commands for choosing a file and navigating.
    /// </summary>
    [WarmUp]
    public class SchSheetSymbolViewModel:SchParametrizedGroupViewModel,IVaultSource,INavigableViewModel
    {
        /// <summary>
        /// Kept here as well as being passed to the base class, so that NavigateToProperty can call
        /// it directly with the current data objects.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        private readonly IViewRepresentationService viewRepresentationService;
        /// <summary>
        /// Built on the first read of SelectFileCommand and reused for the life of the view model.
        /// </summary>
        private RelayCommand selectFileNameCommand;
        /// <summary>
        /// Backing value for IsVisibleVaultSource. Nothing in this class sets it apart from that
        /// property's setter.
        /// </summary>
        private bool isVisibleVaultSource;
        /// <summary>
        /// Built on the first read of NavigateToObjectCommand and cached from then on.
        /// </summary>
        private ICommand navigateToObjectCommand;

        /// <summary>
        /// The order of steps matters here. EntryCollectionViewModel must exist before
        /// ReloadCommandsTypes runs, because the menu items take its AddItemCommand. AddCommands
        /// must be created before that call too, or Clear would meet a null collection.
        /// </summary>
        public SchSheetSymbolViewModel(INavigationSchService navigationSchService, IViewRepresentationService viewRepresentationService, ISettingsService settingsService, IAnalyticsService analyticsService, IColorService colorService, IVaultHelperService vaultHelperService)
            : base(navigationSchService, settingsService,analyticsService)
        {
            this.navigationSchService = navigationSchService;
            this.viewRepresentationService = viewRepresentationService;
            EntryCollectionViewModel = new SchSheetEntryCollectionViewModel(this);
            // The vault source receives this view model as its owner, plus the fixed identifier
            // string exactly as written and the color and vault helper services.
            VaultSource = new VaultSourceViewModel(this, "CB55DA5A-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService);
            AddCommands = new ObservableCollection<MenuItem>();
            // Fills the add menu for the first time. OnReload rebuilds it later.
            ReloadCommandsTypes();
        }

        /// <summary>
        /// When the panel opens with nothing else requested, focus goes to the designator field.
        /// </summary>
        public override string DefaultFocusedPropertyName => "Designator";
        
        /// <summary>
        /// Builds a fresh list on each call, so a caller that changes the result does not affect
        /// later calls.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof (UniqueIdBehavior),
                typeof (SchSheetSymbolBehavior),
                typeof (SchNetParametersBehavior)
            };
        }

        /// <summary>
        /// Moves panel focus to a nested object of the first selected symbol. The symbol reports
        /// which property to focus, whether a container item should be selected, and which item
        /// that is.
        /// </summary>
        public override void FocusNestedObject(object nestedObject)
        {
            string focusedPropertyName = null;
            bool containerIsSelected = false;
            object focusedItem = null;
            // If DataObjects is null or empty, the null-conditional chain yields null and ?? false
            // skips everything. Only the first symbol is asked, even when several are selected.
            if ((DataObjects?.FirstOrDefault()?.GetNestedObjectForFocus(nestedObject, out focusedPropertyName, out containerIsSelected, out focusedItem))?? false)
            {
                // A null property name leaves the current focus as it is.
                if (focusedPropertyName != null)
                {
                    FocusedPropertyName = focusedPropertyName;
                }
                if (containerIsSelected)
                {
                    // A sheet entry is tested before a parameter. An item of neither type leaves
                    // both selections untouched, even though the container flag was set.
                    var entry = focusedItem as ISchSheetEntry;
                    if (entry != null)
                    {
                        // The selection is cleared before the add, so afterwards exactly one entry
                        // is selected.
                        EntryCollectionViewModel.Items.SelectedItems.Clear();
                        EntryCollectionViewModel.Items.SelectedItems.Add(entry);
                    }
                    else
                    {
                        var parameter = focusedItem as ISchParameter;
                        if (parameter != null)
                        {
                            // Same clear-then-add pattern on the parameter list from the base
                            // class, so only the focused parameter stays selected.
                            ParametersViewModel.Items.SelectedItems.Clear();
                            ParametersViewModel.Items.SelectedItems.Add(parameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Menu items for the add button. The collection object itself never changes, so bindings
        /// to it stay valid when ReloadCommandsTypes refills it.
        /// </summary>
        public ObservableCollection<MenuItem> AddCommands { get; }

        /// <summary>
        /// Rebuilds both menu items so each one points at the current AddItemCommand of the entry
        /// and parameter collections. The entry item is added first and the parameter item second.
        /// </summary>
        private void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            AddCommands.Add(new MenuItem { Header = Resources.SheetEntryText, Command = EntryCollectionViewModel.AddItemCommand });
            AddCommands.Add(new MenuItem { Header = Resources.ParameterText, Command = ParametersViewModel.AddItemCommand });
        }

        /// <summary>
        /// Uses an as cast, so this is null when the property value is missing or has another type.
        /// </summary>
        public SchSheetEntryWrapperCollection Entries => GetDataObjectPropertyValue("Entries") as SchSheetEntryWrapperCollection;

        /// <summary>
        /// The getter reads the type from the data objects. The setter discards the assigned value
        /// and only raises a change notification, which makes bindings read the getter again.
        /// </summary>
        public TSheetSymbolType SymbolType
        {
            get { return GetSymbolType(); }
            set { OnPropertyChanged("SymbolType"); }
        }

	    private TSheetSymbolType GetSymbolType()
	    {
	        // When no data objects are loaded, this returns the enum's default value and does not
	        // query the base class.
	        if (DataObjectsInternal == null)
	        {
	            return default(TSheetSymbolType);
	        }
	
            return (TSheetSymbolType)GetDataObjectPropertyValue("SymbolType");
	    }

	    /// <summary>
	    /// The attribute marks this collection as hidden when more than one symbol is selected.
	    /// </summary>
	    [HiddenForMultiselection]
        public SchSheetEntryCollectionViewModel EntryCollectionViewModel { get; }

        [ViewGeneratorIgnore]
        [HiddenForMultiselectionDissimilarObjects]
        public VaultSourceViewModel VaultSource { get; }

        /// <summary>
        /// Changes made through the file-name font wrapper are handled here. Any other wrapper
        /// change goes to the base class.
        /// </summary>
        public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {
            if (string.Equals(viewModelPropertyName, "FileNameFont"))
            {
                foreach (var symbol in DataObjects)
                {
                    // The changed wrapper property is copied into each selected symbol's own
                    // FileNameFont through that symbol's color and font-id setters. With three
                    // symbols selected, one font edit results in three writes.
                    SchFontWrapper.SetWrapperFont(wrapperPropertyName, wrapper as SchFontWrapper, symbol.FileNameFont, symbol.SetFileNameColor, symbol.SetFileNameFontId);
                }
            }
            else
            {
                base.ProcessWrapperPropertyChange(viewModelPropertyName, wrapper, wrapperPropertyName);
            }
        }

	    /// <summary>
	    /// The entry collection is suspended together with the base commands, so its add and edit
	    /// commands stay in step with the rest of the panel.
	    /// </summary>
	    public override void SuspendCommands()
	    {
	        base.SuspendCommands();
            EntryCollectionViewModel.SuspendCommands();
        }

	    /// <summary>
	    /// Resumes in the same order as SuspendCommands: the base class first, then the entry
	    /// collection.
	    /// </summary>
	    public override void ResumeCommands()
	    {
	        base.ResumeCommands();
            EntryCollectionViewModel.ResumeCommands();
        }

	    public ICommand SelectFileCommand
        {
            get
            {
                if (selectFileNameCommand == null)
                {
                    // The can-execute delegate always returns true. An empty or missing selection
                    // is handled inside SelectFileName.
                    selectFileNameCommand = new RelayCommand(p => SelectFileName(), p => true, "SelectFileCommand", this);
                }

                return selectFileNameCommand;
            }
        }

	    /// <summary>
	    /// Lets the first selected symbol show a file chooser, then writes the chosen name into
	    /// every selected symbol.
	    /// </summary>
	    private void SelectFileName()
	    {
            // If there are no symbols, then exit since we can't select the file name
	        if(DataObjects?.Count() == 0)
	        {
	            return;
	        }
	
	        // When DataObjects is null, the count check above compares null with 0 and is false.
	        // That case is still stopped here, because the FirstOrDefault chain yields null and ??
	        // false.
	        string selectedName = null;
            // Only the first symbol shows the chooser. A cancelled or failed choice returns false,
            // and no symbol is changed.
            if(DataObjects?.FirstOrDefault()?.SelectSchSheetFileName(out selectedName) ?? false)
            {
                // All assignments run between BeginUpdate and EndUpdate(true), so they form one
                // update rather than one per symbol.
                BeginUpdate();
                foreach (var dataObject in DataObjects)
                {
                    dataObject.FileName = selectedName;
                }
                EndUpdate();
            }

            // This runs whether or not a name was chosen. It is skipped only by the early return
            // for an empty selection.
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        /// <summary>
        /// The wrapper is registered only after the base class has switched to the new data
        /// objects, so FileNameFont reads from the new selection.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            WrapperInspect("FileNameFont", FileNameFont);
        }

        /// <summary>
        /// The wrapper is removed before the data objects are replaced. It is registered again in
        /// OnDataObjectsChanged.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            RemoveWrapperInspect("FileNameFont");
        }

        /// <summary>
        /// Refreshes the panel from the data objects. It keeps the entry selection where possible,
        /// rebuilds the add menu, and then loads vault data without blocking the caller.
        /// </summary>
        protected override async void OnReload()
        {
            // While an entry is being edited, the whole reload is skipped, base reload included,
            // so the edit in progress is not thrown away.
            if (EntryCollectionViewModel.IsEditing)
            {
                return;
            }
            // The selection is saved before the items are cleared, so it can be matched against
            // the rebuilt items after the base reload.
            if (EntryCollectionViewModel.IsItems)
            {
                EntryCollectionViewModel.SaveSelectedItems();
                EntryCollectionViewModel.ClearItems();
            }
            // The base reload runs after the entry items are cleared and before they are
            // re-announced.
            base.OnReload();
            EntryCollectionViewModel.NotifyPropertiesChanged();
            // If no saved item can be found again, for example because that entry no longer
            // exists, the first available entry is selected instead.
            if (!EntryCollectionViewModel.RestoreSelectedItems())
            {
                EntryCollectionViewModel.SelectFirstAvailableItem();
            }
            // Raised before the data load so the vault commands re-check their state against the
            // new selection.
            VaultSource.RaiseCommandCanExecuteChanged();
            ReloadCommandsTypes();
            // Runs with no cancellation token. Because the method is async void, the caller does
            // not wait for this load to finish.
            await VaultSource.LoadDataAsync(default(CancellationToken));
        }

        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource
        {
            get { return isVisibleVaultSource; }
            set
            {
                // A notification is raised only when the value really changes, so assigning the
                // same value twice produces one notification.
                if (isVisibleVaultSource != value)
                {
                    isVisibleVaultSource = value;
                    OnPropertyChanged("IsVisibleVaultSource");
                }
            }
        }

        /// <summary>
        /// Reads through FileName, so it shows the same value. No change notification of its own is
        /// raised here.
        /// </summary>
        public string FileNameReadOnly => FileName;

        public override void ImmediateCleanupWrappers()
        {
            // Entry items are disposed before the base class cleans up its wrappers.
            EntryCollectionViewModel.DisposeItems(null);
            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// Returns a lazily filtered view that is evaluated on each enumeration: only symbols whose
        /// IsAvailable is true. It is null when no data objects are loaded.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjects?.Where(x => x.IsAvailable);

        /// <summary>
        /// Parameterless form used by SelectFileName. It always passes true to the base overload.
        /// </summary>
        public void EndUpdate()
	    {
	        EndUpdate(true);
	    }
        /// <summary>
        /// Converts the designator coordinates to int and passes them, with rotation, autoposition,
        /// the defined flag and the measurement system, to SchHelper, which builds the display
        /// text.
        /// </summary>
        public string DesignatorPositionDisplayText => SchHelper.PositionDisplayText((int)DesignatorX, (int)DesignatorY, DesignatorRotation, DesignatorAutoposition, DesignatorPositionValueDefined, MeasurementSystem);
	    /// <summary>
	    /// True only when IsPropertyValueDefined reports all four of X, Y, rotation and
	    /// autoposition. If any one of them is not defined, the whole flag is false.
	    /// </summary>
	    public bool DesignatorPositionValueDefined => IsPropertyValueDefined(nameof(DesignatorX)) && IsPropertyValueDefined(nameof(DesignatorY))
            && IsPropertyValueDefined(nameof(DesignatorRotation)) && IsPropertyValueDefined(nameof(DesignatorAutoposition));
        /// <summary>
        /// Same composition as the designator text, but built from the file-name position values
        /// and their own defined flag.
        /// </summary>
        public string FileNamePositionDisplayText => SchHelper.PositionDisplayText((int)FileNameX, (int)FileNameY, FileNameRotation, FileNameAutoposition, FileNamePositionValueDefined, MeasurementSystem);
	    public bool FileNamePositionValueDefined => IsPropertyValueDefined(nameof(FileNameX)) && IsPropertyValueDefined(nameof(FileNameY))
            && IsPropertyValueDefined(nameof(FileNameRotation)) && IsPropertyValueDefined(nameof(FileNameAutoposition));
        /// <summary>
        /// Created on first access and cached. The command parameter is the name of the property to
        /// navigate by.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));

        private void NavigateToProperty(string propertyName)
        {
            // Passes all current data objects, not only the first, together with the property name
            // to the navigation service.
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }

        /// <summary>
        /// Navigation is offered only when the panel is not placing, not showing primitive
        /// defaults, not dragging and not in dialog mode. Any one of these turns it off.
        /// </summary>
        public bool CanNavigateToObject => !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// Dragging is one of the inputs to CanNavigateToObject, so bindings are told to read that
        /// value again.
        /// </summary>
        protected override void OnDraggingChanged()
        {
            OnPropertyChanged("CanNavigateToObject");
        }
        
        /// <summary>
        /// Chooses a post-processing converter for text entered into a property. Designator gets
        /// backspace removal combined with special-symbol conversion, and FileName gets
        /// special-symbol conversion only.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case "Designator":
                    return BackspaceRemovalValueConverter.WithSpecialSymbolConverter;

                case "FileName":
                    return SpecialSymbolConverter.Default;
            }

            // Any other property name, including null, gets no post-processing converter from this
            // class.
            return null;
        }

        /// <summary>
        /// Tells the base class which data object type this panel is built for.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchSheetSymbolDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchSheetSymbolDataObject> DataObjects
        {
            // Casts each stored object to SchSheetSymbolDataObject. Cast is deferred, so an
            // element of another type throws InvalidCastException only when the sequence is
            // enumerated.
            get { return DataObjectsInternal?.Cast<SchSheetSymbolDataObject>(); }
            set
            {
                // Assigning the same instance again is a reference match, so no notification is
                // raised. A different collection with equal contents still counts as a change.
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName { get { return "Sheet Symbol"; } }

        /// <summary>
        /// Every editable symbol property below follows this pattern: the getter falls back to a
        /// default value when no data objects exist, and the setter writes through the base class
        /// and then raises its own notification.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
	    [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                // If this setter is entered again while an assignment to X is still running, for
                // example through a binding that reacts to the notification, the nested value is
                // ignored.
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        // The flag is reset in finally, so an exception thrown during the write
                        // does not leave X unable to accept later assignments.
                        supressX = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetX()
        {
            // With no data objects, the result is null rather than a zero coordinate.
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The boxed value is unboxed as int, which needs an int stored in the box, and is then
            // converted implicitly to SmartNumericValue<int>.
            return (int)GetDataObjectPropertyValue("X");
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The notification comes after the write, so handlers see the new value when they read
            // it back.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        [ConverterType(nameof(SchLengthValueConverter))]
	    [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Same unboxing as in GetX. Y, XSize, YSize and the designator and file-name
            // coordinates all read a boxed int.
            return (int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> XSize
        {
            get
            {
                return GetXSize();
            }
            set
            {
                if (!supressXSize)
                {
                    try
                    {
                        // The size values use the same re-entry guard as the position values.
                        supressXSize = true;
                        SetXSize(value);
                    }
                    finally
                    {
                        supressXSize = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetXSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("XSize");
        }

        private void SetXSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("XSize", newValue);
            OnPropertyChanged("XSize");
        }

        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> YSize
        {
            get
            {
                return GetYSize();
            }
            set
            {
                if (!supressYSize)
                {
                    try
                    {
                        supressYSize = true;
                        SetYSize(value);
                    }
                    finally
                    {
                        supressYSize = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetYSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("YSize");
        }

        private void SetYSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("YSize", newValue);
            OnPropertyChanged("YSize");
        }

        public TBusTextStyle TextStyle
        {
            get
            {
                return GetTextStyle();
            }
            set
            {
                if (!supressTextStyle)
                {
                    try
                    {
                        supressTextStyle = true;
                        SetTextStyle(value);
                    }
                    finally
                    {
                        supressTextStyle = false;
                    }
                }
            }

        }

        private TBusTextStyle GetTextStyle()
        {
            if (DataObjectsInternal == null)
            {
                // With no data objects, the enum's default value is returned.
                return default(TBusTextStyle);
            }

            return (TBusTextStyle)GetDataObjectPropertyValue("TextStyle");
        }

        private void SetTextStyle(TBusTextStyle newValue)
        {
            SetDataObjectPropertyValue("TextStyle", newValue);
            OnPropertyChanged("TextStyle");
        }

        public TSize LineWidth
        {
            get
            {
                return GetLineWidth();
            }
            set
            {
                if (!supressLineWidth)
                {
                    try
                    {
                        supressLineWidth = true;
                        SetLineWidth(value);
                    }
                    finally
                    {
                        supressLineWidth = false;
                    }
                }
            }

        }

        private TSize GetLineWidth()
        {
            if (DataObjectsInternal == null)
            {
                return default(TSize);
            }

            // The stored object must be a boxed TSize, or the cast throws.
            return (TSize)GetDataObjectPropertyValue("LineWidth");
        }

        private void SetLineWidth(TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged("LineWidth");
        }

        public uint Color
        {
            get
            {
                return GetColor();
            }
            set
            {
                if (!supressColor)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }

        }

        private uint GetColor()
        {
            if (DataObjectsInternal == null)
            {
                // Zero is returned when no data objects are loaded, so this value is the same as a
                // colour stored as zero.
                return (uint)0;
            }

            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }

        public uint AreaColor
        {
            get
            {
                return GetAreaColor();
            }
            set
            {
                if (!supressAreaColor)
                {
                    try
                    {
                        supressAreaColor = true;
                        SetAreaColor(value);
                    }
                    finally
                    {
                        supressAreaColor = false;
                    }
                }
            }

        }

        private uint GetAreaColor()
        {
            if (DataObjectsInternal == null)
            {
                // Same zero fallback as Color.
                return (uint)0;
            }

            return (uint)GetDataObjectPropertyValue("AreaColor");
        }

        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue("AreaColor", newValue);
            OnPropertyChanged("AreaColor");
        }

        public bool IsSolid
        {
            get
            {
                return GetIsSolid();
            }
            set
            {
                if (!supressIsSolid)
                {
                    try
                    {
                        supressIsSolid = true;
                        SetIsSolid(value);
                    }
                    finally
                    {
                        supressIsSolid = false;
                    }
                }
            }

        }

        private bool GetIsSolid()
        {
            if (DataObjectsInternal == null)
            {
                // False is returned when no data objects are loaded, the same as a stored false
                // value.
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsSolid");
        }

        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue("IsSolid", newValue);
            OnPropertyChanged("IsSolid");
        }

        /// <summary>
        /// The attribute ties this property to the designator object attribute of the sheet symbol.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eSheetSymbolDesignator)]
        public string Designator
        {
            get
            {
                return GetDesignator();
            }
            set
            {
                if (!supressDesignator)
                {
                    try
                    {
                        // Text entered here is post-processed first, using the converter
                        // GetPostprocessValueConverter picks for Designator.
                        supressDesignator = true;
                        SetDesignator(value);
                    }
                    finally
                    {
                        supressDesignator = false;
                    }
                }
            }

        }

        private string GetDesignator()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("Designator");
        }

        private void SetDesignator(string newValue)
        {
            SetDataObjectPropertyValue("Designator", newValue);
            OnPropertyChanged("Designator");
        }

        public TextJustification DesignatorJustification
        {
            get
            {
                return GetDesignatorJustification();
            }
            set
            {
                if (!supressDesignatorJustification)
                {
                    try
                    {
                        supressDesignatorJustification = true;
                        SetDesignatorJustification(value);
                    }
                    finally
                    {
                        supressDesignatorJustification = false;
                    }
                }
            }

        }

        private TextJustification GetDesignatorJustification()
        {
            if (DataObjectsInternal == null)
            {
                return default(TextJustification);
            }

            return (TextJustification)GetDataObjectPropertyValue("DesignatorJustification");
        }

        private void SetDesignatorJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue("DesignatorJustification", newValue);
            OnPropertyChanged("DesignatorJustification");
        }

        /// <summary>
        /// DesignatorX and DesignatorY feed DesignatorPositionDisplayText and
        /// DesignatorPositionValueDefined.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public SmartNumericValue<int> DesignatorX
        {
            get
            {
                return GetDesignatorX();
            }
            set
            {
                if (!supressDesignatorX)
                {
                    try
                    {
                        supressDesignatorX = true;
                        SetDesignatorX(value);
                    }
                    finally
                    {
                        supressDesignatorX = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetDesignatorX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("DesignatorX");
        }

        private void SetDesignatorX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("DesignatorX", newValue);
            OnPropertyChanged("DesignatorX");
        }

        [ConverterType(nameof(SchLengthValueConverter))]
        public SmartNumericValue<int> DesignatorY
        {
            get
            {
                return GetDesignatorY();
            }
            set
            {
                if (!supressDesignatorY)
                {
                    try
                    {
                        supressDesignatorY = true;
                        SetDesignatorY(value);
                    }
                    finally
                    {
                        supressDesignatorY = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetDesignatorY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("DesignatorY");
        }

        private void SetDesignatorY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("DesignatorY", newValue);
            OnPropertyChanged("DesignatorY");
        }

        /// <summary>
        /// Rotation is one of the four values that DesignatorPositionValueDefined checks.
        /// </summary>
        public TRotationBy90 DesignatorRotation
        {
            get
            {
                return GetDesignatorRotation();
            }
            set
            {
                if (!supressDesignatorRotation)
                {
                    try
                    {
                        supressDesignatorRotation = true;
                        SetDesignatorRotation(value);
                    }
                    finally
                    {
                        supressDesignatorRotation = false;
                    }
                }
            }
        }

        private TRotationBy90 GetDesignatorRotation()
        {
            if (DataObjectsInternal == null)
            {
                return default(TRotationBy90);
            }

            return (TRotationBy90)GetDataObjectPropertyValue("DesignatorRotation");
        }

        private void SetDesignatorRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("DesignatorRotation", newValue);
            OnPropertyChanged("DesignatorRotation");
        }

        /// <summary>
        /// Autoposition is the fourth value checked by DesignatorPositionValueDefined.
        /// </summary>
        public bool DesignatorAutoposition
        {
            get
            {
                return GetDesignatorAutoposition();
            }
            set
            {
                if (!supressDesignatorAutoposition)
                {
                    try
                    {
                        supressDesignatorAutoposition = true;
                        SetDesignatorAutoposition(value);
                    }
                    finally
                    {
                        supressDesignatorAutoposition = false;
                    }
                }
            }

        }

        private bool GetDesignatorAutoposition()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("DesignatorAutoposition");
        }

        private void SetDesignatorAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorAutoposition", newValue);
            OnPropertyChanged("DesignatorAutoposition");
        }

        public TextJustification FileNameJustification
        {
            get
            {
                return GetFileNameJustification();
            }
            set
            {
                if (!supressFileNameJustification)
                {
                    try
                    {
                        supressFileNameJustification = true;
                        SetFileNameJustification(value);
                    }
                    finally
                    {
                        supressFileNameJustification = false;
                    }
                }
            }

        }

        private TextJustification GetFileNameJustification()
        {
            if (DataObjectsInternal == null)
            {
                return default(TextJustification);
            }

            return (TextJustification)GetDataObjectPropertyValue("FileNameJustification");
        }

        private void SetFileNameJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue("FileNameJustification", newValue);
            OnPropertyChanged("FileNameJustification");
        }

        /// <summary>
        /// SelectFileName writes this value on each symbol directly rather than through this
        /// setter, so the guard below does not apply to that path.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eSheetSymbolFileName)]
        public string FileName
        {
            get
            {
                return GetFileName();
            }
            set
            {
                if (!supressFileName)
                {
                    try
                    {
                        supressFileName = true;
                        SetFileName(value);
                    }
                    finally
                    {
                        supressFileName = false;
                    }
                }
            }

        }

        private string GetFileName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("FileName");
        }

        private void SetFileName(string newValue)
        {
            SetDataObjectPropertyValue("FileName", newValue);
            OnPropertyChanged("FileName");
        }

        /// <summary>
        /// FileNameX, FileNameY, FileNameRotation and FileNameAutoposition feed
        /// FileNamePositionDisplayText and FileNamePositionValueDefined.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public SmartNumericValue<int> FileNameX
        {
            get
            {
                return GetFileNameX();
            }
            set
            {
                if (!supressFileNameX)
                {
                    try
                    {
                        supressFileNameX = true;
                        SetFileNameX(value);
                    }
                    finally
                    {
                        supressFileNameX = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetFileNameX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("FileNameX");
        }

        private void SetFileNameX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("FileNameX", newValue);
            OnPropertyChanged("FileNameX");
        }

        [ConverterType(nameof(SchLengthValueConverter))]
        public SmartNumericValue<int> FileNameY
        {
            get
            {
                return GetFileNameY();
            }
            set
            {
                if (!supressFileNameY)
                {
                    try
                    {
                        supressFileNameY = true;
                        SetFileNameY(value);
                    }
                    finally
                    {
                        supressFileNameY = false;
                    }
                }
            }

        }

        private SmartNumericValue<int> GetFileNameY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("FileNameY");
        }

        private void SetFileNameY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("FileNameY", newValue);
            OnPropertyChanged("FileNameY");
        }

        public TRotationBy90 FileNameRotation
        {
            get
            {
                return GetFileNameRotation();
            }
            set
            {
                if (!supressFileNameRotation)
                {
                    try
                    {
                        supressFileNameRotation = true;
                        SetFileNameRotation(value);
                    }
                    finally
                    {
                        supressFileNameRotation = false;
                    }
                }
            }

        }

        private TRotationBy90 GetFileNameRotation()
        {
            if (DataObjectsInternal == null)
            {
                return default(TRotationBy90);
            }

            return (TRotationBy90)GetDataObjectPropertyValue("FileNameRotation");
        }

        private void SetFileNameRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("FileNameRotation", newValue);
            OnPropertyChanged("FileNameRotation");
        }

        public bool FileNameAutoposition
        {
            get
            {
                return GetFileNameAutoposition();
            }
            set
            {
                if (!supressFileNameAutoposition)
                {
                    try
                    {
                        supressFileNameAutoposition = true;
                        SetFileNameAutoposition(value);
                    }
                    finally
                    {
                        supressFileNameAutoposition = false;
                    }
                }
            }

        }

        private bool GetFileNameAutoposition()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("FileNameAutoposition");
        }

        private void SetFileNameAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue("FileNameAutoposition", newValue);
            OnPropertyChanged("FileNameAutoposition");
        }

        /// <summary>
        /// The display name sets the label shown in the panel. The property name itself is
        /// unchanged.
        /// </summary>
        [DisplayName("Show Hidden Text Fields")]
        public bool ShowHiddenFields
        {
            get
            {
                return GetShowHiddenFields();
            }
            set
            {
                if (!supressShowHiddenFields)
                {
                    try
                    {
                        supressShowHiddenFields = true;
                        SetShowHiddenFields(value);
                    }
                    finally
                    {
                        supressShowHiddenFields = false;
                    }
                }
            }

        }

        private bool GetShowHiddenFields()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("ShowHiddenFields");
        }

        private void SetShowHiddenFields(bool newValue)
        {
            SetDataObjectPropertyValue("ShowHiddenFields", newValue);
            OnPropertyChanged("ShowHiddenFields");
        }

        public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }

        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        public bool DesignatorVisible
        {
            get
            {
                return GetDesignatorVisible();
            }
            set
            {
                if (!supressDesignatorVisible)
                {
                    try
                    {
                        supressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        supressDesignatorVisible = false;
                    }
                }
            }

        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("DesignatorVisible");
        }

        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorVisible", newValue);
            OnPropertyChanged("DesignatorVisible");
        }

        /// <summary>
        /// This wrapper has no setter. Changes go through the wrapper object itself.
        /// </summary>
        public SchFontWrapper DesignatorFont
	    {
	        get { return GetDesignatorFont(); }
	    }

        /// <summary>
        /// This is the wrapper registered in OnDataObjectsChanged. Its changes reach
        /// ProcessWrapperPropertyChange under the name FileNameFont.
        /// </summary>
        public SchFontWrapper FileNameFont
        {
            get { return GetFileNameFont(); }
        }

        private SchFontWrapper GetFileNameFont()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The stored object must be a SchFontWrapper, or the cast throws.
            return (SchFontWrapper)GetDataObjectPropertyValue("FileNameFont");
        }

        private SchFontWrapper GetDesignatorFont()
	    {
	        if (DataObjectsInternal == null)
	        {
	            return null;
	        }
	
	        return (SchFontWrapper)GetDataObjectPropertyValue("DesignatorFont");
        }

	    public bool FileNameVisible
        {
            get
            {
                return GetFileNameVisible();
            }
            set
            {
                if (!supressFileNameVisible)
                {
                    try
                    {
                        supressFileNameVisible = true;
                        SetFileNameVisible(value);
                    }
                    finally
                    {
                        supressFileNameVisible = false;
                    }
                }
            }

        }

        private bool GetFileNameVisible()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("FileNameVisible");
        }

        private void SetFileNameVisible(bool newValue)
        {
            SetDataObjectPropertyValue("FileNameVisible", newValue);
            OnPropertyChanged("FileNameVisible");
        }

        /// <summary>
        /// FullPath and the vault, revision and item GUIDs are read-only here. They return null
        /// when no data objects are loaded.
        /// </summary>
        public string FullPath
        {
            get
            {
                return GetFullPath();
            }
        }

        private string GetFullPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("FullPath");
        }

        public string VaultGUID
        {
            get
            {
                return GetVaultGUID();
            }
        }

        private string GetVaultGUID()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("VaultGUID");
        }

        public string RevisionGUID
        {
            get
            {
                return GetRevisionGUID();
            }
        }

        private string GetRevisionGUID()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("RevisionGUID");
        }

        public string ItemGUID
        {
            get
            {
                return GetItemGUID();
            }
        }

        private string GetItemGUID()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("ItemGUID");
        }

        /// <summary>
        /// The display name sets the label shown in the panel. The unique-id behavior type is
        /// listed in GetAssociatedBehaviorTypes.
        /// </summary>
        [DisplayName("Unique Id")]
        public string UniqueId
        {
            get
            {
                return GetUniqueId();
            }
            set
            {
                if (!supressUniqueId)
                {
                    try
                    {
                        supressUniqueId = true;
                        SetUniqueId(value);
                    }
                    finally
                    {
                        supressUniqueId = false;
                    }
                }
            }

        }

        private string GetUniqueId()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("UniqueId");
        }

        private void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue("UniqueId", newValue);
            OnPropertyChanged("UniqueId");
        }

        /// <summary>
        /// One re-entry flag per editable symbol property. Each flag is true only while its own
        /// setter is running and is reset in that setter's finally block.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressXSize;
        private bool supressYSize;
        private bool supressTextStyle;
        private bool supressLineWidth;
        private bool supressColor;
        private bool supressAreaColor;
        private bool supressIsSolid;
        private bool supressDesignator;
        private bool supressDesignatorJustification;
        private bool supressDesignatorX;
        private bool supressDesignatorY;
        private bool supressDesignatorRotation;
        private bool supressDesignatorAutoposition;
        private bool supressFileNameJustification;
        private bool supressFileName;
        private bool supressFileNameX;
        private bool supressFileNameY;
        private bool supressFileNameRotation;
        private bool supressFileNameAutoposition;
        private bool supressShowHiddenFields;
        private bool supressLocked;
        private bool supressDesignatorVisible;
        private bool supressFileNameVisible;
        private bool supressUniqueId;
    }

}
