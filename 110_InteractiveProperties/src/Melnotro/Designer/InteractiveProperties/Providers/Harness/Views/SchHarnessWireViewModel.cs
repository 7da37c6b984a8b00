/*
 * Backs the property panel for harness wires: one view model wraps one or more
 * SchHarnessWireDataObject instances and reads or writes most of their values by property name
 * through the base class helpers. The component source (library or vault) is tracked in three
 * layers: a cached Source value, a SelectedSource choice and a lazily built list of available
 * sources. Changing the selection asks the first data object to relink every selected object,
 * inside a BeginUpdate/EndUpdate batch and behind a re-entrancy flag. Color properties are
 * mirrored into same-named color parameters. The cached NeedsSynchronization flag is cleared on
 * reload, on unload, on parameter value changes and after choosing from the library.
 */
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.UI.Wrappers.SCH;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Edp.Classes;
using MessageBox = Melnotro.Controls.Wpf.MessageBox;
using ISchParameter = Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ISchParameter;
using EnumsDescriptionUtils = InteractiveProperties.Providers.Harness.Views.ViewModels.EnumsDescriptionUtils;
using Melnotro.Edp.Interfaces;
using RT_Workspace;
using Melnotro.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    /// <summary>
    /// Every value shown here comes from the objects in DataObjects. Most typed properties go
    /// through the GetDataObjectPropertyValue and SetDataObjectPropertyValue helpers, keyed by the
    /// property's own name, so renaming a property also changes the key it reads and writes.
    /// </summary>
    [WarmUp]
    public class SchHarnessWireViewModel : SchWireWithParamsViewModel, ISchComponentData, IVaultSource, ISchComponentDataProvider, ISupplyChainDataSource, ICompoundWireSynchronizer
    {
        /// <summary>
        /// Kept for NavigateToProperty and also handed to the base constructor.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        /// <summary>
        /// Told after the library explorer or the library chooser has run, through
        /// ViewModelDialogPresented.
        /// </summary>
        private readonly IViewRepresentationService viewRepresentationService;

        /// <summary>
        /// Lazily built view of the available sources. UpdateComponentSource sets it to null so the
        /// next read of AvailableComponentSources builds it again.
        /// </summary>
        private ICollectionView availableComponent;
        /// <summary>
        /// Cached Source value. Null means it has not been read from the data objects yet;
        /// UpdateSource resets it to null.
        /// </summary>
        private ComponentSource? source;
        /// <summary>
        /// Backing field for SelectedSource. OnReload and UpdateComponentSource write it directly,
        /// which skips the setter and so never triggers a library change.
        /// </summary>
        private IComponentSource selectedSource;
        /// <summary>
        /// Re-entrancy guard for the SelectedSource setter. While it is true, incoming selections
        /// are dropped. It is raised during a source change and while the source list is rebuilt.
        /// </summary>
        private bool suppressSelectedSourceChanged;
        /// <summary>
        /// Built once from SourceLibraryName on first use and then reused, even if the library name
        /// changes later.
        /// </summary>
        private IComponentSource unknownSource;
        private ICommand navigateToObjectCommand;
        private ICommand exploreLibraryCommand;
        /// <summary>
        /// Stored as RelayCommand, not ICommand, so that SuspendCommands and ResumeCommands can
        /// call Suspend and Resume on it.
        /// </summary>
        private RelayCommand validateLinkCommand;
        private RelayCommand chooseFromLibraryCommand;
        private ICommand synchronizeWiresCommand;

        /// <summary>
        /// Cached result of CompoundWire.GetNeedsSynchronization. Null means it must be computed
        /// again on the next read.
        /// </summary>
        private bool? needsSynchronization;
        private ICommand addColorParameterItemCommand;
        private ICommand setColorCommand;
        private ICommand setIncludeCutCommand;

        /// <summary>
        /// One flag per forwarded property. While a setter is running, a further write to the same
        /// property, for example one echoed back by a binding, is ignored.
        /// </summary>
        private bool supressDesignatorVisible;
        private bool supressDesignatorLocked;
        private bool supressCommentVisible;
        private bool supressCommentLocked;
        private bool supressDesignItemId;
        private bool supressSourceLibraryName;
        private bool supressVaultGUID;
        private bool supressRevisionGUID;
        private bool supressItemGUID;
        private bool supressComponentKind;
        private bool supressNet;
        private bool supressNetVisible;

        /// <summary>
        /// Both source helpers are created once in the constructor and receive this view model, so
        /// they can read its data objects.
        /// </summary>
        [ViewGeneratorIgnore, HiddenForMultiselection] public LibrarySourceViewModel LibrarySource { get; }
        [ViewGeneratorIgnore, HiddenForMultiselection] public VaultSourceViewModel VaultSource { get; }
        
        new public Dictionary<TSize, string> LineWidthDescription => EnumsDescriptionUtils.LineWidthDescription;

        /// <summary>
        /// Null-safe: this is false when VaultSource is null or not in a vault. It is re-raised
        /// after every SelectedSource attempt.
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects] public bool IsVisibleVaultSource => VaultSource?.IsInVault == true;
        public SchComponentIssuesViewModel ComponentIssuesViewModel { get; }
        public SchSupplyChainViewModel SupplyChainViewModel { get; }
        /// <summary>
        /// In fileless mode the supply chain panel is hidden, and OnReload also skips reloading it.
        /// </summary>
        public bool IsSupplyChainVisible => !IsFilelessMode;

        /// <summary>
        /// Stores only the two services used directly here; the color and vault helper services go
        /// only to VaultSource.
        /// </summary>
        public SchHarnessWireViewModel(INavigationSchService navigationSchService, IViewRepresentationService viewRepresentationService, IColorService colorService, IVaultHelperService vaultHelperService, IAnalyticsService analyticsService, ISettingsService settingsService) : base(navigationSchService, analyticsService, settingsService)
        {
            this.navigationSchService = navigationSchService;
            this.viewRepresentationService = viewRepresentationService;

            LibrarySource = new LibrarySourceViewModel(this);
            // The fixed identifier string is handed to VaultSourceViewModel unchanged, together
            // with the color and vault helper services.
            VaultSource = new VaultSourceViewModel(this, "CB3C11C4-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService);

            ComponentIssuesViewModel = new SchComponentIssuesViewModel(this);
            SupplyChainViewModel = new SchSupplyChainViewModel(this);
        }

        /// <summary>
        /// Navigation is offered only in a normal schematic view: not while editing in a schematic
        /// library, placing, editing primitive defaults, dragging, or shown as a dialog.
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// Walks from the first data object to its schematic document, then to its project and then
        /// to the parent project. Any missing link, including null DataObjects or a document that
        /// is not an ISch_Document, yields false. The result is true only when the parent project's
        /// kind is SYSTEMDESIGN_OBJECT.
        /// </summary>
        public bool IsOwnedBySystemDesign
        {
            get
            {
                ISch_Document schDocument = DataObjects?.FirstOrDefault()?.CurrentDocument as ISch_Document;
                if (schDocument == null)
                {
                    return false;
                }

                IProject project = schDocument.GetProject();
                if (project == null)
                {
                    return false;
                }

                IProject parentProject = project.DM_ParentProject();
                if (parentProject == null)
                {
                    return false;
                }

                return parentProject.DM_ObjectKind() == RT_ObjectKind.SYSTEMDESIGN_OBJECT;
            }
        }

        /// <summary>
        /// All commands below are created on first access and reused afterwards. The command
        /// parameter is the name of the parameter to navigate by.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));

        /// <summary>
        /// Exploring and validating are enabled only while IsValidComponentSource accepts the
        /// current selection. Choosing from the library is always enabled.
        /// </summary>
        public ICommand ExploreLibraryCommand => exploreLibraryCommand ?? (exploreLibraryCommand = new RelayCommand(ExploreLibrary, IsValidComponentSource, nameof(ExploreLibraryCommand), this));
        public ICommand ValidateLinkCommand => validateLinkCommand ?? (validateLinkCommand = new RelayCommand(p => ValidateLink(), IsValidComponentSource, nameof(ValidateLinkCommand), this));
        public ICommand ChooseFromLibraryCommand => chooseFromLibraryCommand ?? (chooseFromLibraryCommand = new RelayCommand(p => ChooseFromLibrary(), p => true, nameof(ChooseFromLibraryCommand), this));

        /// <summary>
        /// Calls through the ICompoundWireSynchronizer interface, so the interface implementation
        /// of SynchronizeWires runs.
        /// </summary>
        public ICommand SynchronizeWiresCommand => synchronizeWiresCommand ?? (synchronizeWiresCommand = new SimpleCommand(() => ((ICompoundWireSynchronizer)this).SynchronizeWires()));

        [HiddenForMultiselection] public bool? NeedsSynchronization
        {
            // Always false in multiselection mode. Otherwise the cache is filled from CompoundWire
            // on the first read. When CompoundWire is null, the cache stays null and the read
            // returns false, so the next read tries again. If GetNeedsSynchronization returns
            // true, that value is cached and returned until something assigns null.
            get => !MultiSelectionMode && (needsSynchronization ?? (needsSynchronization = CompoundWire?.GetNeedsSynchronization())).GetValueOrDefault();
            set
            {
                // Assigning null invalidates the cache. The change notification makes bindings
                // read the property again, which recomputes it.
                needsSynchronization = value;
                OnPropertyChanged(nameof(NeedsSynchronization));
            }
        }

        /// <summary>
        /// Clears the cache after the base unload, so a later load does not show a stale
        /// synchronization state.
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            NeedsSynchronization = null;
        }

        /// <summary>
        /// Passes every selected data object, plus the parameter name from the command parameter,
        /// to the navigation service.
        /// </summary>
        private void NavigateToProperty(string propertyName) => navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);

        /// <summary>
        /// For a vault-referenced source that is not found in a vault, this only shows an
        /// information box and returns early, without notifying the view representation service.
        /// Otherwise it opens the vault explorer or the library explorer for the first data object,
        /// then reports the dialog.
        /// </summary>
        private void ExploreLibrary(object obj)
        {
            if (Source == ComponentSource.UsingVaultReference && !VaultSource.IsInVault)
            {
                MessageBox.Show(Resources.ComponentNotFoundInLibrariesText, Resources.InformationText, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (VaultSource.IsInVault == true)
            {
                DataObjects?.FirstOrDefault()?.ShowInVaultExplorer();
            }
            else
            {
                DataObjects?.FirstOrDefault()?.ShowLibraryInExplorer();
            }
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        /// <summary>
        /// Only the first data object is validated. The finally block records the timing even if
        /// validation throws.
        /// </summary>
        private void ValidateLink()
        {
            var timer = StartRecordTime();
            try
            {
                var component = DataObjects?.FirstOrDefault();
                component?.ValidateLink();
            }
            finally
            {
                StopRecordTime(timer, nameof(ValidateLinkCommand));
            }
        }

        /// <summary>
        /// Does nothing when there are no data objects. The first object drives the chooser and the
        /// other selected objects are passed along with it. Afterwards the cached Source and the
        /// source list and selection are refreshed, DesignItemId is re-raised, and the
        /// synchronization cache is cleared, because the linked part may have changed.
        /// </summary>
        private void ChooseFromLibrary()
        {
            var component = DataObjects?.FirstOrDefault();
            if (component != null)
            {
                // Removes the driving object by reference, leaving only the other selected
                // objects.
                var additionalRequestObjects = DataObjects.Where(x => x != component).ToArray();
                component.ChooseFromLibrary(additionalRequestObjects);
                UpdateSource();
                UpdateComponentSource();
                OnPropertyChanged(nameof(DesignItemId));
                viewRepresentationService.ViewModelDialogPresented(this);
                NeedsSynchronization = null;
            }
        }
        /// <summary>
        /// Both behavior types are returned to the caller as a new list on every call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>() {typeof(HarnessLibraryObjectBehavior), typeof(HarnessWireBehavior) };

        /// <summary>
        /// Clears the list first so that repeated reloads do not duplicate entries. The menu holds
        /// a "Parameter" entry and a "Color" submenu. The color command parameters are the exact
        /// parameter names that GetColorProperty and RefreshColorParameters match.
        /// </summary>
        protected override void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            this.AddCommands.Add(new MenuItem { Header = "Parameter", Command = ParametersViewModel.AddItemCommand });
            MenuItem mnuItemColor = new MenuItem { Header = "Color"};
            mnuItemColor.Items.Add(new MenuItem { Header = "Secondary", Command = AddColorParameterItemCommand, CommandParameter = "Secondary Color" });
            mnuItemColor.Items.Add(new MenuItem { Header = "Tertiary", Command = AddColorParameterItemCommand, CommandParameter = "Tertiary Color" });
            mnuItemColor.Items.Add(new MenuItem { Header = "Border", Command = AddColorParameterItemCommand, CommandParameter = "Border" });


            this.AddCommands.Add(mnuItemColor);
        }

        /// <summary>
        /// Only Designator gets a post-processing converter (the backspace removal converter);
        /// every other property gets null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Designator))
            {
                return BackspaceRemovalValueConverter.Default;
            }

            return null;
        }

        public override string DefaultFocusedPropertyName => "Designator";
        /// <summary>
        /// The setter compares with the current value first, so an unchanged value causes neither a
        /// write nor a notification. Comment follows the same pattern.
        /// </summary>
        public string Designator
        {
            get => (string)GetDataObjectPropertyValue(nameof(Designator));
            set
            {
                if (!object.Equals(Designator, value))
                {
                    SetDataObjectPropertyValue(nameof(Designator), value);
                    OnPropertyChanged(nameof(Designator));
                }
            }
        }
        public string Comment
        {
            get => (string)GetDataObjectPropertyValue(nameof(Comment));
            set
            {
                if (!object.Equals(Comment, value))
                {
                    SetDataObjectPropertyValue(nameof(Comment), value);
                    OnPropertyChanged(nameof(Comment));
                }
            }
        }

        /// <summary>
        /// Rejects a null or UnknownInfo selection. When the component is not in a vault and the
        /// selection is a LibraryInfo whose path contains "VaultGUID" in any letter case, it also
        /// returns false. A null Path falls through the ?? to false, which is negated to true.
        /// Every other case returns true.
        /// </summary>
        private bool IsValidComponentSource(object obj)
        {
            if (SelectedSource == null || SelectedSource is UnknownInfo)
            {
                return false;
            }

            if (!VaultSource.IsInVault)
            {
                if (SelectedSource is LibraryInfo libraryInfo)
                {
                    return !(libraryInfo.Path?.ToLower().Contains("VaultGUID".ToLower()) ?? false);
                }
            }
            return true;
        }

        /// <summary>
        /// Disables commands.
        /// </summary>
        public override void SuspendCommands()
        {
            // Uses null-conditional calls, so commands that were never created stay uncreated.
            base.SuspendCommands();
            validateLinkCommand?.Suspend();
            chooseFromLibraryCommand?.Suspend();
        }

        /// <summary>
        /// Enables commands.
        /// </summary>
        public override void ResumeCommands()
        {
            base.ResumeCommands();
            validateLinkCommand?.Resume();
            chooseFromLibraryCommand?.Resume();
        }

        /// <summary>
        /// Replaced whenever a reload starts while the vault source is still loading. The earlier
        /// load keeps the old, now cancelled token.
        /// </summary>
        private CancellationTokenSource vaultSourceCancelTokenSource = new CancellationTokenSource();
        /// <summary>
        /// The order matters. The cache is cleared and parameter handlers are re-attached before
        /// the selected source is recomputed. The supply chain reload is awaited before the vault
        /// data load starts, so the two never run at the same time within one reload.
        /// </summary>
        protected override async void OnReload()
        {
            base.OnReload();
            NeedsSynchronization = null;
            SubscribeToValueChanges();

           
            ComponentIssuesViewModel.Reload();

            // Writes the field, not the property, so reloading shows the current source without
            // relinking any component.
            selectedSource = GetComponentSource();
            // Clears the guard in case an earlier operation left it raised, so user selections
            // work again after reload.
            suppressSelectedSourceChanged = false;
            OnPropertyChanged(nameof(SelectedSource));

            if (VaultSource.IsLoading)
            {
                vaultSourceCancelTokenSource.Cancel();
                vaultSourceCancelTokenSource = new CancellationTokenSource();
            }
            
            if (IsSupplyChainVisible)
            {
                await ReloadSupplyChainAsync();
            }
            // The token is read after a possible replacement, so this load always gets a token
            // that has not been cancelled.
            await VaultSource.LoadDataAsync(vaultSourceCancelTokenSource.Token);
        }

        /// <summary>
        /// Unsubscribing before subscribing keeps exactly one handler per parameter across repeated
        /// reloads. Only SchParameterWrapper items are wired, and a null ParametersViewModel yields
        /// an empty loop.
        /// </summary>
        private void SubscribeToValueChanges()
        {
            foreach (SchParameterWrapper parameter in ParametersViewModel?.Items.OfType<SchParameterWrapper>() ?? Array.Empty<SchParameterWrapper>())
            {
                parameter.ValueChanged -= Parameter_ValueChanged;
                parameter.ValueChanged += Parameter_ValueChanged;
            }
        }

        /// <summary>
        /// Any change to a parameter value can change whether the compound wire needs
        /// synchronizing, so the cache is dropped.
        /// </summary>
        private void Parameter_ValueChanged(object sender, EventArgs e)
        {
            NeedsSynchronization = null;
        }

        private Task ReloadSupplyChainAsync() => SupplyChainViewModel.ReloadAsync();

        /// <summary>
        /// The supply chain view model is disposed before the base cleanup runs.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            SupplyChainViewModel.Dispose();
            base.ImmediateCleanupWrappers();
        }

        #region IVaultSource group

        public ICollectionView AvailableComponentSources => availableComponent ?? (availableComponent = GetAvailableComponentSources());

        /// <summary>
        /// On first read the value is fetched from the data objects and cached. A null result
        /// returns Unknown without caching it, so the next read asks the data objects again.
        /// </summary>
        public ComponentSource Source
        {
            get
            {
                if (!source.HasValue)
                {
                    object value = GetDataObjectPropertyValue(nameof(Source));
                    if (value == null)
                    {
                        return ComponentSource.Unknown;
                    }
                    source = (ComponentSource)value;
                }

                return source.Value;
            }
            // The lifted nullable comparison treats an unread cache (null) as different from any
            // value. A first assignment therefore always stores the value and notifies.
            set
            {
                if (source != value)
                {
                    source = value;
                    OnPropertyChanged(nameof(Source));
                    UpdateDependentProperties(nameof(Source));
                }
            }
        }

        /// <summary>
        /// Returns early for an equal or null value, no data objects, an UnknownInfo value, or a
        /// raised guard. allowSelect is true only when every selected object has the same
        /// DesignItemId; for example, IDs A, A and B give two distinct values and so false. The
        /// field and Source change only when the relink succeeds, but notifications are raised
        /// either way, so a bound selector returns to the old value after a failure.
        /// </summary>
        public IComponentSource SelectedSource
        {
            get => selectedSource;
            set
            {
                if (!Equals(selectedSource, value) && value != null)
                {
                    if (DataObjects == null || !DataObjects.Any() || value.GetType() == typeof(UnknownInfo) || suppressSelectedSourceChanged)
                    {
                        return;
                    }
                    // The guard is raised before the batch starts, so any selection echoed back
                    // during the relink is dropped.
                    suppressSelectedSourceChanged = true;
                    BeginUpdate();
                    bool selectNewRowItem = false;
                    try
                    {
                        bool allowSelect = DataObjects.Select(x => x.DesignItemId).Distinct().Count() == 1;
                        if (value.SourceType == ComponentSource.UsingVaultReference)
                        {
                            selectNewRowItem = ChangeComponentsLibToVault(value, allowSelect);
                        }
                        else
                        {
                            selectNewRowItem = ChangeComponentsLibToLibrary(value, allowSelect);
                        }

                        if (selectNewRowItem)
                        {
                            Source = value.SourceType;
                        }
                    }
                    finally
                    {
                        // Runs even if the relink throws, so the batch is always closed and the
                        // guard always lowered.
                        EndUpdate();
                        suppressSelectedSourceChanged = false;
                    }

                    if (selectNewRowItem)
                    {
                        selectedSource = value;
                    }

                    OnPropertyChanged(nameof(SelectedSource));
                    OnPropertyChanged(nameof(IsVisibleVaultSource));
                }
            }
        }

        /// <summary>
        /// The first data object performs the relink for the whole DataObjects set. A null result,
        /// from missing objects or a false return, counts as failure.
        /// </summary>
        private bool ChangeComponentsLibToLibrary(IComponentSource value, bool allowSelect)
        {
            var libraryInfo = (LibraryInfo)value;
            return DataObjects?.FirstOrDefault()?.ChangeComponentLibraryToLibrary(DataObjects, libraryInfo.LibraryName, libraryInfo.TableName, allowSelect) == true;
        }
        private bool ChangeComponentsLibToVault(IComponentSource value, bool allowSelect)
        {
            var vaultInfo = (VaultInfo)value;
            return DataObjects?.FirstOrDefault()?.ChangeComponentLibraryToVault(DataObjects, vaultInfo.Guid, allowSelect) == true;
        }

        /// <summary>
        /// Lists the installed vaults, or a single A365ExposureComponentInfo entry when there are
        /// none. The unknown source is added when the current source is not already in the list and
        /// the component is not in a vault. The view groups entries by GroupName.
        /// </summary>
        private ICollectionView GetAvailableComponentSources()
        {
            var sources = new List<IComponentSource>();
            var vaults = VaultSource.GetInstalledVaults().ToList();
            if (vaults.Any())
            {
                sources.AddRange(vaults);
            }
            else
            {
                sources.Add(new A365ExposureComponentInfo());
            }

            if (!sources.Contains(GetComponentSource()) && !VaultSource.IsInVault)
            {
                sources.Add(GetUnknownSource());
            }
            ICollectionView view = CollectionViewSource.GetDefaultView(sources);
            view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(IComponentSource.GroupName)));

            return view;
        }

        /// <summary>
        /// If any data object reports itself invalid, a fresh "&lt;Unknown Library&gt;" entry is
        /// returned. Library info is used only when the component is not in a vault and VaultGUID
        /// is empty; otherwise vault info is used. Both fall back to the cached unknown source.
        /// </summary>
        private IComponentSource GetComponentSource()
        {
            if (DataObjects != null)
            {
                if (DataObjects.Any(x => !x.IsValidObject()))
                {
                    return new UnknownInfo("<Unknown Library>");
                }
            }

            if (!VaultSource.IsInVault && string.IsNullOrEmpty(VaultGUID))
            {
                return LibrarySource.GetLibraryInfo() ?? GetUnknownSource();
            }
            return VaultSource.GetVaultInfo() ?? GetUnknownSource();
        }

        private IComponentSource GetUnknownSource() => unknownSource ?? (unknownSource = new UnknownInfo(SourceLibraryName));

        #endregion IVaultSource group

        #region ISupplyChainDataSource group
        public string DatabaseTableName { get; }

        /// <summary>
        /// Filters out data objects that are not available. The result is null when DataObjects is
        /// null.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjects?.Where(x => x.IsAvailable);
        #endregion ISupplyChainDataSource group

        /// <summary>
        /// The guard stays raised while the list is dropped and the selection recomputed, so the
        /// ComboBox resetting itself cannot start a relink. The selection is re-raised only after
        /// the guard is lowered.
        /// </summary>
        private void UpdateComponentSource()
        {
            suppressSelectedSourceChanged = true;
            availableComponent = null;
            OnPropertyChanged(nameof(AvailableComponentSources));
            selectedSource = null;
            selectedSource = GetComponentSource();
            suppressSelectedSourceChanged = false;
            OnPropertyChanged(nameof(SelectedSource));
        }

        /// <summary>
        /// Clears the cache so the next Source read goes back to the data objects, then notifies
        /// Source and its dependent properties.
        /// </summary>
        private void UpdateSource()
        {
            source = null;
            OnPropertyChanged(nameof(Source));
            UpdateDependentProperties(nameof(Source));
        }

        #region Interface IWrapperSourceBatch
        /// <summary>
        /// Forwards to the overload with true.
        /// </summary>
        public void EndUpdate()
        {
            EndUpdate(true);
        }

        #endregion Interface IWrapperSourceBatch

        #region Methods
        /// <summary>
        /// These helpers assume DataObjects is not null, and the First-based ones assume it holds
        /// at least one object. Enumerable.First throws on an empty sequence.
        /// </summary>
        public int GetDataObjectsCount()
        {
            return DataObjects.Count();
        }

        public ComponentSource GetFirstComponentSource()
        {
            return DataObjects.First().Source;
        }

        public string GetFirstComponentItemGuid()
        {
            return DataObjects.First().ItemGUID;
        }

        public string GetFirstComponentVaultGuid()
        {
            return DataObjects.First().VaultGUID;
        }

        #endregion Methods

        #region Commands
        /// <summary>
        /// Enabled according to ParametersViewModel.CanAddColorParameter for the given command
        /// parameter.
        /// </summary>
        public ICommand AddColorParameterItemCommand => addColorParameterItemCommand ?? (addColorParameterItemCommand = new RelayCommand(AddColorParameter, ParametersViewModel.CanAddColorParameter, nameof(AddColorParameterItemCommand), this));

        /// <summary>
        /// Adds the parameter, then seeds its value from the matching color property. For example,
        /// "Secondary Color" resolves to SecondaryColor, whose uint value is turned into a name by
        /// ColorHelper.ColorName and written into the new parameter.
        /// </summary>
        private void AddColorParameter(object param)
        {
            ParametersViewModel.AddColorParameter(param);
            if (param is string colorParameterName)
            {
                var propertyInfo = GetColorProperty(colorParameterName);
                if (propertyInfo != null)
                {
                    uint newColor = (uint)propertyInfo.GetValue(this);
                    RefreshColorParameters(newColor, colorParameterName);
                }
            }
        }

        public ICommand SetColorCommand => setColorCommand ?? (setColorCommand = new RelayCommand<GridCellValidationParameters>(SetColor));

        /// <summary>
        /// Validation hook for the parameter grid; it always leaves the cell valid. Nothing happens
        /// when there are no parameters, the value is empty, or ColorHelper cannot parse it.
        /// Otherwise the parsed color goes through reflection into the property that matches the
        /// current parameter's name, so that property's setter refreshes the parameters.
        /// </summary>
        private void SetColor(GridCellValidationParameters validationParameter)
        {
            validationParameter.IsValid = true;
            if (!ParametersViewModel.HasItems)
            {
                return;
            }

            var newValue = validationParameter.Value as string;
            if (String.IsNullOrEmpty(newValue))
            {
                return;
            }

            uint color;
            if (!ColorHelper.ColorValue(newValue, out color))
            {
                return;
            }

            var colorParameterName = ParametersViewModel.CurrentItem?.Name;
            var propertyInfo = GetColorProperty(colorParameterName);
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(this, color);
                OnPropertyChanged(propertyInfo.Name);
            }
        }

        /// <summary>
        /// Matches are case-insensitive, and a null or unrecognized name returns null. "Color" maps
        /// to Color even though the add menu offers only the other three names.
        /// </summary>
        private PropertyInfo GetColorProperty(string colorPropertyName)
        {
            if (string.Equals(colorPropertyName, "Color", StringComparison.OrdinalIgnoreCase))
            {
                return GetType().GetProperty(nameof(Color));
            }
            if (string.Equals(colorPropertyName, "Secondary Color", StringComparison.OrdinalIgnoreCase))
            {
                return GetType().GetProperty(nameof(SecondaryColor));
            }
            if (string.Equals(colorPropertyName, "Tertiary Color", StringComparison.OrdinalIgnoreCase))
            {
                return GetType().GetProperty(nameof(TertiaryColor));
            }
            if (string.Equals(colorPropertyName, "Border", StringComparison.OrdinalIgnoreCase))
            {
                return GetType().GetProperty(nameof(BorderColor));
            }

            return null;
        }

        #endregion Commands

        #region Properties

        //Color property
        public uint Color
        {
            get => (uint)GetDataObjectPropertyValue(nameof(Color));
            // Skips unchanged values. The data object write, the notification and the parameter
            // refresh run inside one update batch, and the finally block closes the batch even if
            // a step throws. The other three color setters follow the same pattern with their own
            // parameter names.
            set
            {
                if (Color != value)
                {
                    BeginUpdate();
                    try
                    {
                        SetDataObjectPropertyValue(nameof(Color), value);
                        OnPropertyChanged(nameof(Color));
                        RefreshColorParameters(value, "Color");
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
        }

        //SecondaryColor property
        public uint SecondaryColor
        {
            // Mirrored into the parameter named "Secondary Color".
            get => (uint)GetDataObjectPropertyValue(nameof(SecondaryColor));
            set
            {
                if (SecondaryColor != value)
                {
                    BeginUpdate();
                    try
                    {
                        SetDataObjectPropertyValue(nameof(SecondaryColor), value);
                        OnPropertyChanged(nameof(SecondaryColor));
                        RefreshColorParameters(value, "Secondary Color");
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
        }

        //TertiaryColor property
        public uint TertiaryColor
        {
            // Mirrored into the parameter named "Tertiary Color".
            get => (uint)GetDataObjectPropertyValue(nameof(TertiaryColor));
            set
            {
                if (TertiaryColor != value)
                {
                    BeginUpdate();
                    try
                    {
                        SetDataObjectPropertyValue(nameof(TertiaryColor), value);
                        OnPropertyChanged(nameof(TertiaryColor));
                        RefreshColorParameters(value, "Tertiary Color");
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
        }

        //BorderColor property
        public uint BorderColor
        {
            // Mirrored into the parameter named "Border", not "Border Color".
            get => (uint)GetDataObjectPropertyValue(nameof(BorderColor));
            set
            {
                if (BorderColor != value)
                {
                    BeginUpdate();
                    try
                    {
                        SetDataObjectPropertyValue(nameof(BorderColor), value);
                        OnPropertyChanged(nameof(BorderColor));
                        RefreshColorParameters(value, "Border");
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// The color name is computed once and then applied to every collection in AllParameters.
        /// </summary>
        private void RefreshColorParameters(uint color, string colorParameterName)
        {
            var colorName = ColorHelper.ColorName(color);
            foreach (SchParameterWrapperCollection parameters in AllParameters)
            {
                SetColorParameter(parameters, colorName, colorParameterName);
            }
        }

        /// <summary>
        /// Only the first case-insensitive name match in each collection is updated. Assigning the
        /// item back through the indexer makes the collection's setter run for the changed entry.
        /// </summary>
        private void SetColorParameter(SchParameterWrapperCollection parameters, string colorName, string colorParameterName)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                ISchParameter parameter = parameters[i];
                if (string.Equals(parameter.Name, colorParameterName, StringComparison.OrdinalIgnoreCase))
                {
                    parameter.Value = colorName;
                    parameters[i] = parameter;
                    break;
                }
            }
        }

        #endregion Properties

        #region Commands

        public ICommand SetIncludeCutCommand => setIncludeCutCommand ?? (setIncludeCutCommand = new RelayCommand<GridCellValidationParameters>(SetIncludeCut));

        /// <summary>
        /// Checks only while the current parameter is named "Include Cut"; other rows stay valid.
        /// The value is lowercased before the check, so "YES" passes, while "maybe" or an empty
        /// value marks the cell invalid and sets the yes-or-no error message.
        /// </summary>
        private void SetIncludeCut(GridCellValidationParameters validationParameter)
        {
            validationParameter.IsValid = true;
            if (!ParametersViewModel.HasItems)
            {
                return;
            }

            if (!string.Equals(ParametersViewModel.CurrentItem?.Name, "Include Cut", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            var allowedValues = new string[] { "yes", "no" };
            var newValue = validationParameter.Value as string;
            if (String.IsNullOrEmpty(newValue) || !allowedValues.Contains(newValue.ToLower()))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.YesOrNoErrorMessageText;
            }
        }

        #endregion Commands

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessWireDataObject);

        /// <summary>
        /// The getter casts lazily, so each enumeration casts the items again, and it returns null
        /// when DataObjectsInternal is null. The setter compares by reference and skips the
        /// notification when the same collection is assigned again.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessWireDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<SchHarnessWireDataObject>();
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.HarnessWireText;
        /// <summary>
        /// Delegates to private get and set helpers. The flag blocks a nested write to the same
        /// property while SetDesignatorVisible and its notification are running. Each forwarded
        /// property below uses the same pattern with its own flag.
        /// </summary>
        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();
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
        public bool DesignatorLocked
        {
            get => GetDesignatorLocked();
            set
            {
                if (!supressDesignatorLocked)
                {
                    try
                    {
                        supressDesignatorLocked = true;
                        SetDesignatorLocked(value);
                    }
                    finally
                    {
                        supressDesignatorLocked = false;
                    }
                }
            }
        }

        public bool CommentVisible
        {
            get => GetCommentVisible();
            set
            {
                if (!supressCommentVisible)
                {
                    try
                    {
                        supressCommentVisible = true;
                        SetCommentVisible(value);
                    }
                    finally
                    {
                        supressCommentVisible = false;
                    }
                }
            }
        }
        public bool CommentLocked
        {
            get => GetCommentLocked();
            set
            {
                if (!supressCommentLocked)
                {
                    try
                    {
                        supressCommentLocked = true;
                        SetCommentLocked(value);
                    }
                    finally
                    {
                        supressCommentLocked = false;
                    }
                }
            }
        }
        [DisplayName("Design Item ID")]
        public string DesignItemId
        {
            get => GetDesignItemId();
            set
            {
                if (!supressDesignItemId)
                {
                    try
                    {
                        supressDesignItemId = true;
                        SetDesignItemId(value);
                    }
                    finally
                    {
                        supressDesignItemId = false;
                    }
                }
            }
        }
        [DisplayName("Library Name")]
        public string SourceLibraryName
        {
            get => GetSourceLibraryName();
            set
            {
                if (!supressSourceLibraryName)
                {
                    try
                    {
                        supressSourceLibraryName = true;
                        SetSourceLibraryName(value);
                    }
                    finally
                    {
                        supressSourceLibraryName = false;
                    }
                }
            }
        }
        public string VaultGUID
        {
            get => GetVaultGUID();
            set
            {
                if (!supressVaultGUID)
                {
                    try
                    {
                        supressVaultGUID = true;
                        SetVaultGUID(value);
                    }
                    finally
                    {
                        supressVaultGUID = false;
                    }
                }
            }
        }
        public string RevisionGUID
        {
            get => GetRevisionGUID();
            set
            {
                if (!supressRevisionGUID)
                {
                    try
                    {
                        supressRevisionGUID = true;
                        SetRevisionGUID(value);
                    }
                    finally
                    {
                        supressRevisionGUID = false;
                    }
                }
            }
        }
        public string ItemGUID
        {
            get => GetItemGUID();
            set
            {
                if (!supressItemGUID)
                {
                    try
                    {
                        supressItemGUID = true;
                        SetItemGUID(value);
                    }
                    finally
                    {
                        supressItemGUID = false;
                    }
                }
            }
        }
        /// <summary>
        /// Read-only pass-throughs; they are null, or false, when there are no data objects.
        /// </summary>
        public string LibraryIdentifier => GetLibraryIdentifier();
        public string LibraryPath => GetLibraryPath();
        public bool IsFilelessMode => GetIsFilelessMode();
        [DisplayName("Type")]
        public TComponentKind ComponentKind
        {
            get => GetComponentKind();
            set
            {
                if (!supressComponentKind)
                {
                    try
                    {
                        supressComponentKind = true;
                        SetComponentKind(value);
                    }
                    finally
                    {
                        supressComponentKind = false;
                    }
                }
            }
        }
        /// <summary>
        /// Read from the data objects on each access, not cached. NeedsSynchronization caches only
        /// the value derived from it.
        /// </summary>
        public IHarnessCompoundWire CompoundWire => GetCompoundWire();
        public string Net
        {
            get => GetNet();
            set
            {
                if (!supressNet)
                {
                    try
                    {
                        supressNet = true;
                        SetNet(value);
                    }
                    finally
                    {
                        supressNet = false;
                    }
                }
            }
        }
        public bool NetVisible
        {
            get => GetNetVisible();
            set
            {
                if (!supressNetVisible)
                {
                    try
                    {
                        supressNetVisible = true;
                        SetNetVisible(value);
                    }
                    finally
                    {
                        supressNetVisible = false;
                    }
                }
            }
        }

        //Private methods
        private bool GetDesignatorVisible()
        {
            // Each getter returns a default (false, null or the enum default) when no data objects
            // are set, instead of calling the base read helper. Each setter writes first and then
            // raises its own notification.
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(DesignatorVisible));
        }
        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorVisible), newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }
        private bool GetDesignatorLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(DesignatorLocked));
        }
        private void SetDesignatorLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorLocked), newValue);
            OnPropertyChanged(nameof(DesignatorLocked));
        }
        private bool GetCommentVisible()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(CommentVisible));
        }
        private void SetCommentVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentVisible), newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }
        private bool GetCommentLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(CommentLocked));
        }
        private void SetCommentLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentLocked), newValue);
            OnPropertyChanged(nameof(CommentLocked));
        }
        private string GetDesignItemId()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(DesignItemId));
        }
        private void SetDesignItemId(string newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignItemId), newValue);
            OnPropertyChanged(nameof(DesignItemId));
        }
        private string GetSourceLibraryName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(SourceLibraryName));
        }
        private void SetSourceLibraryName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(SourceLibraryName), newValue);
            OnPropertyChanged(nameof(SourceLibraryName));
        }
        private string GetVaultGUID()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(VaultGUID));
        }
        private void SetVaultGUID(string newValue)
        {
            SetDataObjectPropertyValue(nameof(VaultGUID), newValue);
            OnPropertyChanged(nameof(VaultGUID));
        }
        private string GetRevisionGUID()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(RevisionGUID));
        }
        private void SetRevisionGUID(string newValue)
        {
            SetDataObjectPropertyValue(nameof(RevisionGUID), newValue);
            OnPropertyChanged(nameof(RevisionGUID));
        }
        private string GetItemGUID()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(ItemGUID));
        }
        private void SetItemGUID(string newValue)
        {
            SetDataObjectPropertyValue(nameof(ItemGUID), newValue);
            OnPropertyChanged(nameof(ItemGUID));
        }
        private string GetLibraryIdentifier()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(LibraryIdentifier));
        }
        private string GetLibraryPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(LibraryPath));
        }
        private bool GetIsFilelessMode()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(IsFilelessMode));
        }
        private TComponentKind GetComponentKind()
        {
            if (DataObjectsInternal == null)
            {
                return default(TComponentKind);
            }

            return (TComponentKind)GetDataObjectPropertyValue(nameof(ComponentKind));
        }
        private void SetComponentKind(TComponentKind newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentKind), newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }
        private IHarnessCompoundWire GetCompoundWire()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (IHarnessCompoundWire)GetDataObjectPropertyValue(nameof(CompoundWire));
        }
        private string GetNet()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(Net));
        }
        private void SetNet(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Net), newValue);
            OnPropertyChanged(nameof(Net));
        }
        private bool GetNetVisible()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(NetVisible));
        }
        private void SetNetVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(NetVisible), newValue);
            OnPropertyChanged(nameof(NetVisible));
        }
        /// <summary>
        /// Exposes the base Parameters collection through the interface.
        /// </summary>
        SchParameterWrapperCollection ISchComponentDataProvider.Parameters => Parameters;
    }
}
