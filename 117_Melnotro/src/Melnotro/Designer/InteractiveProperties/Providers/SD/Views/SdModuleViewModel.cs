/*
 * Presents one module's properties to a property editor and forwards entry and functional-block
 * edits to the first selected data object. Most values are read and written by name through the
 * base class's GetDataObjectPropertyValue and SetDataObjectPropertyValue, and each write is
 * followed by a PropertyChanged for that name. The entry and block wrapper collections are fetched
 * lazily and rebuilt by nulling their cached fields. Lazily created relay commands route add,
 * remove, split and merge requests to FirstItem. OnReload clears the selection, rebuilds both
 * collections, runs the base reload and only then derives SourceType from the first object's
 * project name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_SystemDesign;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using InteractiveProperties.Providers.SD.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// DataObjectsInternal, the name-based property accessors and the reload and data-object hooks
    /// overridden below all come from the SdParametrizedViewModel base chain.
    /// </summary>
    [WarmUp]
    public class SdModuleViewModel : SdParametrizedViewModel
    {
        #region constructor

        public SdModuleViewModel()
        {
            // selectedEntries is created by its field initializer before this body runs, so the
            // subscription is safe here. The handler is never detached, and the collection is
            // never replaced, so it stays attached for the life of this instance.
            SelectedEntries.CollectionChanged += OnSelectionChange;
        }

        #endregion constructor

        #region member variables

        /// <summary>
        /// Backing fields for the command properties: each stays null until its property is first
        /// read and is then reused, so every command and its CanExecute delegate is built only
        /// once.
        /// </summary>
        private ICommand addEntryCommand;
        private ICommand deleteEntriesCommand;
        private ICommand selectSourceFromFileCommand;
        private ICommand selectProjectCommand;
        private ICommand addFunctionalBlockCommand;
        private ICommand removeFunctionalBlockCommand;
        /// <summary>
        /// CanRemoveFunctionalBlock and RemoveFunctionalBlock read this field directly rather than
        /// through the property.
        /// </summary>
        private SdFunctionalBlockWrapper selectedFunctionalBlock;
        private ICommand splitEntriesCommand;
        private ICommand mergeEntriesCommand;

        /// <summary>
        /// Cached result of GetWrapperCollection for FunctionalBlocks. ReloadBlocks sets it to null
        /// so that the next read fetches a fresh collection.
        /// </summary>
        private ViewModelWrapperCollection<SdFunctionalBlockWrapper> blocks;

        /// <summary>
        /// Cached result of GetWrapperCollection for Entries. ReloadEntries sets it to null to
        /// force a new fetch on the next read.
        /// </summary>
        private ViewModelWrapperCollection<SdEntryWrapper> entries;
        /// <summary>
        /// Only cleared, never reassigned, so the CollectionChanged handler added in the
        /// constructor keeps working. SelectedEntries hands out this same instance.
        /// </summary>
        private ObservableCollection<SdEntryWrapper> selectedEntries = new ObservableCollection<SdEntryWrapper>();
        private SdEntryWrapper selectedEntry;

        /// <summary>
        /// Kept only in the view model, not in a data object. OnReload writes the field directly,
        /// so that path raises no SourceType notification.
        /// </summary>
        private SourceType sourceType;

        /// <summary>
        /// Re-entrancy guards, one per writable data-object property. A flag is true only while
        /// that property's setter is writing, and any nested set of the same property during that
        /// time is dropped. The finally blocks reset a flag even when the write throws.
        /// </summary>
        private bool supressSource;
        private bool supressModuleTitle;
        private bool supressModuleTitleVisible;
        private bool supressModuleTitleFontStyle;
        private bool supressModuleTitlePositionX;
        private bool supressModuleTitlePositionY;
        private bool supressModuleTitleAutoposition;
        private bool supressModuleTitleLockPropertyValue;
        private bool supressModuleTitleShowPropertyName;
        private bool supressWidth;
        private bool supressHeight;
        private bool supressProjectName;
        private bool supressBoard;
        private bool supressRevision;
        private bool supressFillStyle;
        private bool supressLineStyle;
        private bool supressLineColor;

        #endregion member variables

        #region overrides

        /// <summary>
        /// Builds a new list with four behavior types on each call, so a caller that changes the
        /// returned list does not affect later calls.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(IsVisibleEnableBehavior),
                typeof(SdIsLinkedPropertyEditableBehavior),
                typeof(SdModuleBehavior),
                typeof(SdIsReadOnlyBehavior)
            };
        }

        #endregion overrides

        #region properties

        /// <summary>
        /// Passes the property's own name to GetWrapperCollection on first read. ReloadEntries
        /// clears the cache to force a new fetch.
        /// </summary>
        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdEntryWrapper> Entries => entries ?? (entries = GetWrapperCollection<SdEntryWrapper>(nameof(Entries)));
        /// <summary>
        /// Returns the single selection collection. Adding to it or removing from it raises
        /// OnSelectionChange, which refreshes merge, split and delete availability.
        /// </summary>
        public ObservableCollection<SdEntryWrapper> SelectedEntries => selectedEntries;

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdFunctionalBlockWrapper> FunctionalBlocks => blocks ?? (blocks = GetWrapperCollection<SdFunctionalBlockWrapper>(nameof(FunctionalBlocks)));

        /// <summary>
        ///     Gets or sets the selected functional block.
        /// </summary>
        public SdFunctionalBlockWrapper SelectedFunctionalBlock
        {
            get { return selectedFunctionalBlock; }

            set
            {
                // Setting the same value again raises nothing. A real change also notifies
                // FunctionalBlocks, so bindings on the block list re-evaluate with the new
                // selection.
                if (selectedFunctionalBlock != value)
                {
                    selectedFunctionalBlock = value;
                    OnPropertyChanged(nameof(SelectedFunctionalBlock));
                    OnPropertyChanged(nameof(FunctionalBlocks));
                }
            }
        }

        public SdEntryWrapper SelectedEntry
        {
            get { return selectedEntry; }

            set
            {
                // Setting the same value again raises no notification.
                if (selectedEntry != value)
                {
                    selectedEntry = value;
                    OnPropertyChanged(nameof(SelectedEntry));
                }
            }
        }

        [HiddenWhenPlacing]
        public string Source
        {
            get
            {
                // Returns null without asking the base class when no data objects are attached.
                if (DataObjectsInternal is null)
                    return null;
                return (string)GetDataObjectPropertyValue(nameof(Source));
            }

            set
            {
                // When a Source write is already running, the nested set skips the write and its
                // own notification. It still falls through to the Boards and Board notifications
                // below.
                if (!supressSource)
                {
                    try
                    {
                        // The flag is raised before the write, so a set of Source triggered by
                        // SetDataObjectPropertyValue or by a PropertyChanged handler is ignored
                        // until this write finishes.
                        supressSource = true;
                        SetDataObjectPropertyValue(nameof(Source), value);
                        OnPropertyChanged(nameof(Source));
                    }
                    finally
                    {
                        supressSource = false;
                    }
                }

                // Raised on every set, including a dropped nested one, so that bindings re-read
                // the board list from FirstItem and the board value from the data object after any
                // Source assignment.
                OnPropertyChanged(nameof(Boards));
                OnPropertyChanged(nameof(Board));
            }
        }

        public SourceType SourceType
        {
            get { return sourceType; }

            set
            {
                // Only SourceType itself is notified. IsSourceVisible, IsProjectNameVisible and
                // IsRevisionVisible are recomputed from this value whenever they are read.
                if (sourceType != value)
                {
                    sourceType = value;
                    OnPropertyChanged(nameof(SourceType));
                }
            }
        }

        /// <summary>
        /// Always executable. AddEntry does nothing when no data object is attached.
        /// </summary>
        public ICommand AddEntryCommand => addEntryCommand ?? (addEntryCommand = new RelayCommand((p) => AddEntry(), (p) => true, nameof(AddEntryCommand), this));

        /// <summary>
        /// Enabled only while at least one entry is selected. The command parameter is ignored.
        /// </summary>
        public ICommand DeleteEntriesCommand
            => deleteEntriesCommand ?? (deleteEntriesCommand = new RelayCommand((p) => RemoveEntries(), CanRemoveEntries, nameof(DeleteEntriesCommand), this));

        public ICommand AddFunctionalBlockCommand => addFunctionalBlockCommand ?? (addFunctionalBlockCommand = new RelayCommand((p) => AddFunctionalBlock(), (p) => true, nameof(AddFunctionalBlockCommand), this));

        /// <summary>
        /// Enabled only while a functional block is selected.
        /// </summary>
        public ICommand RemoveFunctionalBlockCommand => removeFunctionalBlockCommand ?? (removeFunctionalBlockCommand = new RelayCommand((p) => RemoveFunctionalBlock(), (p) => CanRemoveFunctionalBlock(), nameof(RemoveFunctionalBlockCommand), this));

        public ICommand SelectSourceFromFileCommand => selectSourceFromFileCommand ?? (selectSourceFromFileCommand = new RelayCommand((p) => SelectSourceFromFile(), (p) => true, nameof(SelectSourceFromFileCommand), this));

        public ICommand SelectProjectCommand => selectProjectCommand ?? (selectProjectCommand = new RelayCommand((p) => SelectProject(), (p) => true, nameof(SelectProjectCommand), this));

        /// <summary>
        /// The method groups are passed directly because both already take the command parameter.
        /// Neither uses it, and both act on SelectedEntries instead.
        /// </summary>
        public ICommand SplitEntriesCommand
            => splitEntriesCommand
               ?? (splitEntriesCommand = new RelayCommand(SplitEntries, CanSplitEntries, nameof(SplitEntriesCommand), this));

        /// <summary>
        /// CanMergeEntriesImpl is shared with the CanMergeEntries property, so the button state and
        /// the bound flag always use the same rule.
        /// </summary>
        public ICommand MergeEntriesCommand => mergeEntriesCommand ?? (mergeEntriesCommand = new RelayCommand(MergeEntries, CanMergeEntriesImpl, nameof(MergeEntriesCommand), this));

        private void AddEntry()
        {
            // With several data objects attached, only the first one receives the new entry.
            FirstItem?.AddEntry();
        }

        private bool CanRemoveEntries(object param) => SelectedEntries.Count > 0;

        private void RemoveEntries()
        {
            // Copies the selection into an array first, so the data object gets a fixed snapshot
            // even if SelectedEntries is cleared or changed while the entries are being removed.
            var parameters = SelectedEntries.ToArray<SdEntryWrapper>();
            FirstItem?.RemoveEntries(parameters);
        }

        /// <summary>
        /// Runs on every add, remove or clear of SelectedEntries. CanMergeEntries is computed, so
        /// it must be notified by hand. InvalidateRequerySuggested makes WPF's CommandManager raise
        /// RequerySuggested, so command sources that listen to it re-check CanExecute for delete,
        /// split and merge.
        /// </summary>
        private void OnSelectionChange(object sender, NotifyCollectionChangedEventArgs args)
        {
            OnPropertyChanged(nameof(CanMergeEntries));
            CommandManager.InvalidateRequerySuggested();
        }

        private void SelectSourceFromFile()
        {
            FirstItem?.SelectProject();
        }

        private void SelectProject()
        {
            FirstItem?.SelectProject();
        }

        /// <summary>
        /// Reads the field, so the result follows SelectedFunctionalBlock as soon as that property
        /// is set.
        /// </summary>
        private bool CanRemoveFunctionalBlock() => selectedFunctionalBlock != null;

        private void RemoveFunctionalBlock()
        {
            // DataObjects.FirstOrDefault() returns the same object as FirstItem. ReloadBlocks runs
            // even when there is no data object, so the collection is always fetched again
            // afterwards.
            DataObjects.FirstOrDefault()?.RemoveFunctionalBlock(selectedFunctionalBlock);
            // Drops the cached wrapper collection so that the next FunctionalBlocks read shows the
            // removal, and notifies FunctionalBlocks and Board.
            ReloadBlocks();
        }

        private void AddFunctionalBlock()
        {
            // Adds the block to the first data object only, then rebuilds the cached block
            // collection so the new block appears.
            DataObjects.FirstOrDefault()?.AddFunctionalBlock();
            ReloadBlocks();
        }

        /// <summary>
        /// Null when DataObjects is null or empty. The entry, project and source actions in this
        /// class act only on this first object.
        /// </summary>
        [ViewGeneratorIgnore]
        public SdModuleDataObject FirstItem => DataObjects?.FirstOrDefault();

        /// <summary>
        /// Null when no data object is attached. The same holds for Boards and Revisions below.
        /// </summary>
        public IEnumerable<string> Sources => FirstItem?.Sources;

        /// <summary>
        /// Source's setter raises this after every assignment, so the list is re-read from
        /// FirstItem.
        /// </summary>
        public IEnumerable<string> Boards => FirstItem?.Boards;

        public IEnumerable<AssemblyRevision> Revisions => FirstItem?.Revisions;

        public bool IsSourceTypeVisible => true;

        /// <summary>
        /// Source is shown only for FromFile, while ProjectName and Revision are shown only for
        /// FromProject. Each value therefore shows exactly one of the two groups.
        /// </summary>
        public bool IsSourceVisible => SourceType == SourceType.FromFile;

        /// <summary>
        /// Source is editable only while the first object has no project name. With no data object,
        /// ProjectName comes out null, which IsNullOrEmpty treats as empty, so the result is true.
        /// </summary>
        public bool IsSourceEnabled => string.IsNullOrEmpty(FirstItem?.ProjectName);

        public bool IsProjectNameVisible => SourceType == SourceType.FromProject;

        public bool IsRevisionVisible => SourceType == SourceType.FromProject;

        /// <summary>
        /// False when no data object is attached, which also disables split and merge through the
        /// checks below.
        /// </summary>
        public bool CanEditEntries => FirstItem?.CanEditEntries ?? false;

        /// <summary>
        /// Property form of the merge rule for bindings. OnSelectionChange raises it whenever the
        /// selection changes.
        /// </summary>
        public bool CanMergeEntries => CanMergeEntriesImpl(null);

        /// <summary>
        /// Unlike CanEditEntries, this defaults to true when no data object is attached.
        /// </summary>
        public bool CanSetBoard => FirstItem?.CanSetBoard ?? true;

        /// <summary>
        /// Short-circuit order matters here. CanEditEntries is false when FirstItem is null, so
        /// FirstItem.CanSplitEntry is reached only with a data object present and exactly one entry
        /// selected; the data object then makes the final decision.
        /// </summary>
        private bool CanSplitEntries(object obj) => CanEditEntries && SelectedEntries.Count == 1 && FirstItem.CanSplitEntry(SelectedEntries[0]);

        private void SplitEntries(object parameter)
        {
            // CanSplitEntries requires exactly one selected entry, so First() returns that entry.
            var entry = SelectedEntries.First();
            FirstItem?.SplitEntry(entry);
        }

        /// <summary>
        /// Needs at least two selected entries and a non-null FirstItem, the latter guaranteed by
        /// CanEditEntries coming first. For example, with three entries selected, all three are
        /// passed as an array to the data object's CanMergeEntries for the final decision.
        /// </summary>
        private bool CanMergeEntriesImpl(object parameter) => CanEditEntries && SelectedEntries.Count > 1 && FirstItem.CanMergeEntries(SelectedEntries.ToArray());

        private void MergeEntries(object parameter)
        {
            // Snapshot of the whole selection, passed to the first data object as one merge
            // request.
            var entries = SelectedEntries.ToArray();
            FirstItem?.MergeEntries(entries);
        }

        #endregion properties

        #region member functions

        protected override void OnReload()
        {
            // The comment font wrapper is refreshed first, before the selection and the
            // collections are rebuilt.
            CommentFont.NotifyPropertiesChanged();
            // The selection is cleared before the entry collection is rebuilt, so it never holds
            // wrappers from the collection about to be discarded. Clear also fires
            // OnSelectionChange, which refreshes the merge and command states.
            ReloadSelectedEntries();
            ReloadEntries();
            ReloadBlocks();
            // The base reload runs only after the local collections have been rebuilt.
            base.OnReload();
            // Written to the field, bypassing the setter and its notification. A non-empty project
            // name gives FromProject; a null or empty name gives FromFile, which is also the
            // result when no data object is attached.
            sourceType = string.IsNullOrEmpty(FirstItem?.ProjectName) ? SourceType.FromFile : SourceType.FromProject;
            // Refreshes whatever the base class ties to the two lock values, once everything else
            // has been reloaded.
            UpdateDependentProperties(nameof(ModuleTitleLockPropertyValue));
            UpdateDependentProperties(nameof(DesignatorLockPropertyValue));
        }

        public override void Unload()
        {
            // The selection is cleared before the base unload, and the clear raises
            // OnSelectionChange.
            ReloadSelectedEntries();
            base.Unload();
        }

        private void ReloadBlocks()
        {
            // With the cache cleared, the FunctionalBlocks read on the next line calls
            // GetWrapperCollection again.
            blocks = null;
            FunctionalBlocks.NotifyPropertiesChanged();

            // notify listeners that blocks changed
            OnPropertyChanged(nameof(FunctionalBlocks));
            // Board is notified together with the blocks, so a bound board value is read again
            // after every block add, remove or reload.
            OnPropertyChanged(nameof(Board));
        }

        private void ReloadEntries()
        {
            entries = null;
            // Reading Entries after clearing the cache fetches a new collection from
            // GetWrapperCollection before the notification is sent.
            Entries.NotifyPropertiesChanged();
        }

        private void ReloadSelectedEntries()
        {
            selectedEntries.Clear();
        }

        public LineStyleSettings? LineStyleSettings
        {
            get
            {
                // The null check comes before Any(), so Any() is never called on a null
                // collection. Both a missing collection and an empty one give null; otherwise the
                // first object supplies the settings.
                if (DataObjectsInternal == null)
                    return null;
                if (!DataObjectsInternal.Any())
                    return null;

                return DataObjects?.FirstOrDefault()?.GetLineStyleSettings();
            }
        }

        /// <summary>
        /// True only when all six title settings are defined, and evaluation stops at the first
        /// undefined one. For example, if ModuleTitlePositionY is undefined, the result is false
        /// whatever the other five are.
        /// </summary>
        public bool ModuleTitleOtherSettingsValueDefined => IsPropertyValueDefined(nameof(ModuleTitlePositionX)) &&
                                                            IsPropertyValueDefined(nameof(ModuleTitlePositionY)) &&
                                                            IsPropertyValueDefined(nameof(ModuleTitleFontStyle)) &&
                                                            IsPropertyValueDefined(nameof(ModuleTitleAutoposition)) &&
                                                            IsPropertyValueDefined(nameof(ModuleTitleLockPropertyValue)) &&
                                                            IsPropertyValueDefined(nameof(ModuleTitleShowPropertyName));

        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            // Runs after the base has switched data objects and registers the current comment font
            // wrapper under the key "CommentFont". OnDataObjectsChanging removes it under the same
            // key.
            WrapperInspect("CommentFont", CommentFont);
        }

        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            // The old registration is removed after the base handler runs, while the previous data
            // objects are still attached.
            RemoveWrapperInspect("CommentFont");
        }

        /// <summary>
        /// A null assignment is ignored. Unlike the properties in the generated region, this setter
        /// has no re-entrancy flag.
        /// </summary>
        public object ThicknessPresetId
        {
            get { return GetStyleByName(nameof(ThicknessPresetId)); }

            set
            {
                if (value == null) return;
                SetStyleByName(nameof(ThicknessPresetId), value);
            }
        }

        public object DashPatternPresetId
        {
            get { return GetStyleByName(nameof(DashPatternPresetId)); }

            set
            {
                if (value == null) return;
                SetStyleByName(nameof(DashPatternPresetId), value);
            }
        }

        /// <summary>
        /// Returns null when no data objects are attached; otherwise returns the value stored under
        /// the given name.
        /// </summary>
        private object GetStyleByName(string styleName)
        {
            if (DataObjectsInternal == null)
                return null;
            return GetDataObjectPropertyValue(styleName);
        }

        /// <summary>
        /// The notification reuses the data property's name, so styleName must also be the name of
        /// the view model property that the bindings use.
        /// </summary>
        private void SetStyleByName(string styleName, object newValue)
        {
            SetDataObjectPropertyValue(styleName, newValue);
            OnPropertyChanged(styleName);
        }

        #endregion member functions

        #region generated

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdModuleDataObject);

        [ViewGeneratorIgnore]
        public new IEnumerable<SdModuleDataObject> DataObjects
        {
            // Cast is lazy, so an element that is not an SdModuleDataObject throws
            // InvalidCastException only when the sequence is enumerated, not when this getter
            // runs.
            get => DataObjectsInternal?.Cast<SdModuleDataObject>();

            set
            {
                // Assigning the instance that is already set returns early without a notification.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Module";

        [DisplayName("ModuleTitle")]
        [HiddenWhenPlacing]
        public string ModuleTitle
        {
            get { return GetModuleTitle(); }

            // Like every setter in this region, the write and its notification happen in the
            // matching Set method. The flag drops a nested set of the same property, for example
            // one made by a PropertyChanged handler during the first write.
            set
            {
                if (!supressModuleTitle)
                {
                    try
                    {
                        supressModuleTitle = true;
                        SetModuleTitle(value);
                    }
                    finally
                    {
                        supressModuleTitle = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitleVisible")]
        public bool ModuleTitleVisible
        {
            get { return GetModuleTitleVisible(); }

            // The value is stored in the data object. With no data object attached, the getter
            // reads false.
            set
            {
                if (!supressModuleTitleVisible)
                {
                    try
                    {
                        supressModuleTitleVisible = true;
                        SetModuleTitleVisible(value);
                    }
                    finally
                    {
                        supressModuleTitleVisible = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitleFontStyle")]
        public FontStyle ModuleTitleFontStyle
        {
            get { return GetModuleTitleFontStyle(); }

            set
            {
                if (!supressModuleTitleFontStyle)
                {
                    try
                    {
                        supressModuleTitleFontStyle = true;
                        SetModuleTitleFontStyle(value);
                    }
                    finally
                    {
                        supressModuleTitleFontStyle = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitlePositionX")]
        public double ModuleTitlePositionX
        {
            get { return GetModuleTitlePositionX(); }

            // Each title coordinate is written separately, each with its own flag, so setting X
            // does not block a nested set of Y.
            set
            {
                if (!supressModuleTitlePositionX)
                {
                    try
                    {
                        supressModuleTitlePositionX = true;
                        SetModuleTitlePositionX(value);
                    }
                    finally
                    {
                        supressModuleTitlePositionX = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitlePositionY")]
        public double ModuleTitlePositionY
        {
            get { return GetModuleTitlePositionY(); }

            set
            {
                if (!supressModuleTitlePositionY)
                {
                    try
                    {
                        supressModuleTitlePositionY = true;
                        SetModuleTitlePositionY(value);
                    }
                    finally
                    {
                        supressModuleTitlePositionY = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitleAutoposition")]
        public bool ModuleTitleAutoposition
        {
            get { return GetModuleTitleAutoposition(); }

            set
            {
                if (!supressModuleTitleAutoposition)
                {
                    try
                    {
                        supressModuleTitleAutoposition = true;
                        SetModuleTitleAutoposition(value);
                    }
                    finally
                    {
                        supressModuleTitleAutoposition = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitleLockPropertyValue")]
        public bool ModuleTitleLockPropertyValue
        {
            get { return GetModuleTitleLockPropertyValue(); }

            set
            {
                if (!supressModuleTitleLockPropertyValue)
                {
                    try
                    {
                        supressModuleTitleLockPropertyValue = true;
                        SetModuleTitleLockPropertyValue(value);
                    }
                    finally
                    {
                        supressModuleTitleLockPropertyValue = false;
                    }
                }
            }
        }

        [DisplayName("ModuleTitleShowPropertyName")]
        public bool ModuleTitleShowPropertyName
        {
            get { return GetModuleTitleShowPropertyName(); }

            set
            {
                if (!supressModuleTitleShowPropertyName)
                {
                    try
                    {
                        supressModuleTitleShowPropertyName = true;
                        SetModuleTitleShowPropertyName(value);
                    }
                    finally
                    {
                        supressModuleTitleShowPropertyName = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only here. The wrapper itself is refreshed in OnReload and registered in
        /// OnDataObjectsChanged.
        /// </summary>
        [DisplayName("CommentFont")]
        public SdFontWrapper CommentFont
        {
            get { return GetCommentFont(); }
        }

        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Width
        {
            get { return GetWidth(); }

            // Reads give 0 when no data object is attached. The ConverterType attribute names the
            // converter to use by string.
            set
            {
                if (!supressWidth)
                {
                    try
                    {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally
                    {
                        supressWidth = false;
                    }
                }
            }
        }

        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Height
        {
            get { return GetHeight(); }

            set
            {
                if (!supressHeight)
                {
                    try
                    {
                        supressHeight = true;
                        SetHeight(value);
                    }
                    finally
                    {
                        supressHeight = false;
                    }
                }
            }
        }

        [DisplayName("ProjectName")]
        [HiddenWhenPlacing]
        public string ProjectName
        {
            get { return GetProjectName(); }

            set
            {
                if (!supressProjectName)
                {
                    try
                    {
                        supressProjectName = true;
                        SetProjectName(value);
                    }
                    finally
                    {
                        supressProjectName = false;
                    }
                }
            }
        }

        [DisplayName("Board")]
        [HiddenWhenPlacing]
        public string Board
        {
            get { return GetBoard(); }

            // Besides its own setter, the Source setter and ReloadBlocks also raise Board
            // notifications.
            set
            {
                if (!supressBoard)
                {
                    try
                    {
                        supressBoard = true;
                        SetBoard(value);
                    }
                    finally
                    {
                        supressBoard = false;
                    }
                }
            }
        }

        [DisplayName("AssemblyRevision")]
        public AssemblyRevision Revision
        {
            get { return GetRevision(); }

            // The values offered for this property come from Revisions, which is null when there
            // is no first data object.
            set
            {
                if (!supressRevision)
                {
                    try
                    {
                        supressRevision = true;
                        SetRevision(value);
                    }
                    finally
                    {
                        supressRevision = false;
                    }
                }
            }
        }

        [DisplayName("FillStyle")]
        public FillStyle FillStyle
        {
            get { return GetFillStyle(); }

            set
            {
                if (!supressFillStyle)
                {
                    try
                    {
                        supressFillStyle = true;
                        SetFillStyle(value);
                    }
                    finally
                    {
                        supressFillStyle = false;
                    }
                }
            }
        }

        [DisplayName("LineStyle")]
        public LineStyle LineStyle
        {
            get { return GetLineStyle(); }

            set
            {
                if (!supressLineStyle)
                {
                    try
                    {
                        supressLineStyle = true;
                        SetLineStyle(value);
                    }
                    finally
                    {
                        supressLineStyle = false;
                    }
                }
            }
        }

        [DisplayName("LineColor")]
        public uint LineColor
        {
            get { return GetLineColor(); }

            set
            {
                if (!supressLineColor)
                {
                    try
                    {
                        supressLineColor = true;
                        SetLineColor(value);
                    }
                    finally
                    {
                        supressLineColor = false;
                    }
                }
            }
        }

        private string GetModuleTitle()
        {
            // Null when no data objects are attached; otherwise the stored value is cast to
            // string.
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(ModuleTitle));
        }

        private void SetModuleTitle(string newValue)
        {
            // The notification is raised after the write, so listeners read the new value back
            // through the getter.
            SetDataObjectPropertyValue(nameof(ModuleTitle), newValue);
            OnPropertyChanged(nameof(ModuleTitle));
        }

        private bool GetModuleTitleVisible()
        {
            // Value-type getters return the type's default when no data objects are attached, here
            // false. Otherwise the stored object is unboxed, which throws if it is null or of
            // another type.
            if (DataObjectsInternal == null)
                return default(bool);
            return (bool)GetDataObjectPropertyValue(nameof(ModuleTitleVisible));
        }

        private void SetModuleTitleVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitleVisible), newValue);
            OnPropertyChanged(nameof(ModuleTitleVisible));
        }

        private FontStyle GetModuleTitleFontStyle()
        {
            if (DataObjectsInternal == null)
                return default(FontStyle);
            return (FontStyle)GetDataObjectPropertyValue(nameof(ModuleTitleFontStyle));
        }

        private void SetModuleTitleFontStyle(FontStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitleFontStyle), newValue);
            OnPropertyChanged(nameof(ModuleTitleFontStyle));
        }

        private double GetModuleTitlePositionX()
        {
            if (DataObjectsInternal == null)
                return default(double);
            return (double)GetDataObjectPropertyValue(nameof(ModuleTitlePositionX));
        }

        private void SetModuleTitlePositionX(double newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitlePositionX), newValue);
            OnPropertyChanged(nameof(ModuleTitlePositionX));
        }

        private double GetModuleTitlePositionY()
        {
            if (DataObjectsInternal == null)
                return default(double);
            return (double)GetDataObjectPropertyValue(nameof(ModuleTitlePositionY));
        }

        private void SetModuleTitlePositionY(double newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitlePositionY), newValue);
            OnPropertyChanged(nameof(ModuleTitlePositionY));
        }

        private bool GetModuleTitleAutoposition()
        {
            if (DataObjectsInternal == null)
                return default(bool);
            return (bool)GetDataObjectPropertyValue(nameof(ModuleTitleAutoposition));
        }

        private void SetModuleTitleAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitleAutoposition), newValue);
            OnPropertyChanged(nameof(ModuleTitleAutoposition));
        }

        private bool GetModuleTitleLockPropertyValue()
        {
            if (DataObjectsInternal == null)
                return default(bool);
            return (bool)GetDataObjectPropertyValue(nameof(ModuleTitleLockPropertyValue));
        }

        private void SetModuleTitleLockPropertyValue(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitleLockPropertyValue), newValue);
            OnPropertyChanged(nameof(ModuleTitleLockPropertyValue));
        }

        private bool GetModuleTitleShowPropertyName()
        {
            if (DataObjectsInternal == null)
                return default(bool);
            return (bool)GetDataObjectPropertyValue(nameof(ModuleTitleShowPropertyName));
        }

        private void SetModuleTitleShowPropertyName(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ModuleTitleShowPropertyName), newValue);
            OnPropertyChanged(nameof(ModuleTitleShowPropertyName));
        }

        private SdFontWrapper GetCommentFont()
        {
            // Null when no data objects are attached. The stored value is cast to the wrapper
            // type.
            if (DataObjectsInternal == null)
                return null;
            return (SdFontWrapper)GetDataObjectPropertyValue(nameof(CommentFont));
        }

        private double GetWidth()
        {
            if (DataObjectsInternal == null)
                return default(double);
            return (double)GetDataObjectPropertyValue(nameof(Width));
        }

        private void SetWidth(double newValue)
        {
            SetDataObjectPropertyValue(nameof(Width), newValue);
            OnPropertyChanged(nameof(Width));
        }

        private double GetHeight()
        {
            if (DataObjectsInternal == null)
                return default(double);
            return (double)GetDataObjectPropertyValue(nameof(Height));
        }

        private void SetHeight(double newValue)
        {
            SetDataObjectPropertyValue(nameof(Height), newValue);
            OnPropertyChanged(nameof(Height));
        }

        private string GetProjectName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(ProjectName));
        }

        private void SetProjectName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(ProjectName), newValue);
            OnPropertyChanged(nameof(ProjectName));
        }

        private string GetBoard()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(Board));
        }

        private void SetBoard(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Board), newValue);
            OnPropertyChanged(nameof(Board));
        }

        private Rt_SystemDesign.AssemblyRevision GetRevision()
        {
            // Returns default(AssemblyRevision) when no data objects are attached.
            if (DataObjectsInternal == null)
                return default(AssemblyRevision);
            return (AssemblyRevision)GetDataObjectPropertyValue(nameof(Revision));
        }

        private void SetRevision(Rt_SystemDesign.AssemblyRevision newValue)
        {
            SetDataObjectPropertyValue(nameof(Revision), newValue);
            OnPropertyChanged(nameof(Revision));
        }

        private Rt_SystemDesign.FillStyle GetFillStyle()
        {
            if (DataObjectsInternal == null)
                return default(FillStyle);
            return (FillStyle)GetDataObjectPropertyValue(nameof(FillStyle));
        }

        private void SetFillStyle(Rt_SystemDesign.FillStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(FillStyle), newValue);
            OnPropertyChanged(nameof(FillStyle));
        }

        private Rt_SystemDesign.LineStyle GetLineStyle()
        {
            if (DataObjectsInternal == null)
                return default(LineStyle);
            return (LineStyle)GetDataObjectPropertyValue(nameof(LineStyle));
        }

        private void SetLineStyle(Rt_SystemDesign.LineStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(LineStyle), newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        private uint GetLineColor()
        {
            // Returns 0 when no data objects are attached; otherwise unboxes the stored value as
            // uint.
            if (DataObjectsInternal == null)
                return default(uint);
            return (uint)GetDataObjectPropertyValue(nameof(LineColor));
        }

        private void SetLineColor(uint newValue)
        {
            // Stores the value, then notifies LineColor. The LineColor setter's flag blocks nested
            // writes while this runs.
            SetDataObjectPropertyValue(nameof(LineColor), newValue);
            OnPropertyChanged(nameof(LineColor));
        }
        #endregion generated
    }
}
