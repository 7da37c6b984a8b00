/*
 * Presents one or more connection-entry data objects as an editable property panel. Scalar
 * properties are read and written through GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue, while addresses, mated parts and mated pins come from cached wrapper
 * collections that are rebuilt on demand. Relay commands map pins, add or remove a part and
 * validate the vault link, acting on FirstItem only. OnReload resets the cached collections and
 * the Source cache, rebuilds the mated-component view model, restarts the vault load with a fresh
 * token, and reloads the issues and supply-chain view models. Per-property validation errors are
 * kept in a dictionary and reported through INotifyDataErrorInfo, and a nested behavior hides or
 * disables properties according to termination type and a feature flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Rt_SystemDesign;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using InteractiveProperties.Providers.SD.Views.ViewModels;
using InteractiveProperties.Providers.SD.Views.ViewModels.Collections;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// The vault identity members (VaultGUID, ItemGUID, RevisionGUID) and every command read
    /// FirstItem, so when several entries are selected they describe or act on the first one only.
    /// </summary>
    public class SdConnectionEntryViewModel : SdParametrizedViewModel, IComponentVaultItem, IVaultSource, ISupplyChainDataSource, INotifyDataErrorInfo, ISdComponentDataProvider
    {
        private readonly IColorService colorService;
        private readonly IVaultHelperService vaultHelperService;
        private ICommand mapByPinOrderCommand;
        private ICommand mapByOppositePinOrdersCommand;
        private ICommand mapByPairsCommand;
        private ICommand addPartToEntryCommand;
        private ICommand removePartFromEntryCommand;
        private ICommand validateLinkCommand;
        /// <summary>
        /// Each key holds a single-element array of messages. A key is present only while its
        /// property has an error, which is what HasErrors checks.
        /// </summary>
        private readonly Dictionary<string, string[]> errorsByPropertyName = new Dictionary<string, string[]>();
        /// <summary>
        /// Replaced on reload while a vault load is still running, so the next LoadDataAsync call
        /// gets a token that has not been cancelled.
        /// </summary>
        private CancellationTokenSource vaultSourceCancelTokenSource = new CancellationTokenSource();
        private SdMatedPartsWrapper selectedPart;
        private SdMatedPinsWrapper selectedPinsMap;
        private SdAddressWrapper selectedAddress;
        /// <summary>
        /// Null means the collection is rebuilt from the data objects on the next getter call.
        /// ReloadAddresses and ReloadParts null these fields to force that rebuild.
        /// </summary>
        private ViewModelWrapperCollection<SdAddressWrapper> addresses;
        private ViewModelWrapperCollection<SdMatedPartsWrapper> matedParts;
        private ViewModelWrapperCollection<SdMatedPinsWrapper> matedPins;
        private SdParametrizedViewModel matedComponent;
        /// <summary>
        /// Cache for Source. A null value means the next get reads the data object again.
        /// </summary>
        private ComponentSource? source;
        /// <summary>
        /// Re-entrancy guards for the matching setters. While a Set call is running, any further
        /// assignment to the same property, for example one raised by its own change notification,
        /// is ignored.
        /// </summary>
        private bool supressIsSystem;
        private bool supressEntryType;
        private bool supressTerminationType;
        private bool supressFirstChildDesignator;

        public bool HasErrors => errorsByPropertyName.Any();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Null when DataObjects is null or empty, so callers that use ?. silently do nothing in
        /// that case.
        /// </summary>
        [ViewGeneratorIgnore]
        public SdConnectionEntryDataObject FirstItem => DataObjects?.FirstOrDefault();

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdAddressWrapper> Addresses
        {
            // Built once and then reused until a reload nulls the field.
            get { return addresses ?? (addresses = GetWrapperCollection<SdAddressWrapper>("Addresses")); }
        }

        [ViewGeneratorIgnore, HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }

        public SdAddressWrapper SelectedAddress
        {
            get
            {
                return selectedAddress;
            }
            set
            {
                // Raises PropertyChanged only for a different reference, so assigning the same
                // wrapper again has no effect.
                if (value != selectedAddress)
                {
                    selectedAddress = value;
                    OnPropertyChanged("SelectedAddress");
                }
            }
        }

        public SdConnectionEntryViewModel(IColorService colorService, IVaultHelperService vaultHelperService)
        {
            this.colorService = colorService;
            this.vaultHelperService = vaultHelperService;
            // The vault source view model gets this instance as its item source, which is why this
            // class implements the vault interfaces.
            this.VaultSource = new VaultSourceViewModel(this, "CB3C11C4-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService);
            this.ConnectionEntryIssuesViewModel = new SdConnectionEntryIssuesViewModel(this);
            this.SupplyChainViewModel = new SdSupplyChainViewModel(this);
            // Registers the wire-termination visibility and enabled rules defined at the end of
            // this class.
            this.AddBehavior(new HidePropertiesForWireTermination(this));
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // Behavior types that the base class attaches in addition to the one added in the
            // constructor.
            return new List<Type> { typeof(ComponentVaultBehavior), typeof(global::InteractiveProperties.Providers.SD.Views.Behaviors.SdIsReadOnlyBehavior) };
        }

        #region Map Pins

        public ICommand MapByPinOrderCommand
        {
            get
            {
                // Created on first access and then cached. All three mapping commands share
                // CanMapPin and differ only in the PinMappingType they pass.
                return mapByPinOrderCommand
                    ?? (mapByPinOrderCommand = new RelayCommand(MapByPinOrder, CanMapPin, nameof(MapByPinOrderCommand), this));
            }
        }

        public string DesignatorLabel
        {
            get
            {
                // With the harness-source feature on, the label is always "Designator". With it
                // off, a wire-termination first item is labelled "Prefix Identifier", and anything
                // else, including a null FirstItem, is labelled "Designator".
                if (SystemDesignFeaturesHelper.IsHarnessSourceEnabled())
                {
                    return "Designator";
                }
                if (FirstItem?.IsWireTermination == true)
                {
                    return "Prefix Identifier";
                }
                return "Designator";
            }
        }

        /// <summary>
        /// Constant false. The behavior also disables both properties, so they are never shown as
        /// editable.
        /// </summary>
        public bool CommentVisible => false;

        public bool CommentLocked => false;

        private void MapByPinOrder(object parameter)
        {
            // Does nothing when neither a part map nor a matching pin map can be found, or when
            // FirstItem is null.
            var partMap = GetPartMap();
            if (partMap is not null)
            {
                FirstItem?.MapPins(partMap, PinMappingType.PinOrder);
            }
        }

        private bool CanMapPin(object parameter)
        {
            // Enabled only if at least one mated part has a key above zero and a part or pin map
            // is selected. For example, if every mated part has key 0 the commands stay disabled
            // even with a selection.
            return MatedParts.Any(m => m.MatedPart is { Key: > 0 }) && (SelectedPartMap != null || SelectedPinsMap != null);
        }

        public ICommand MapByOppositePinOrdersCommand
        {
            get
            {
                return mapByOppositePinOrdersCommand ??
                    (mapByOppositePinOrdersCommand = new RelayCommand(MapByOppositePinOrders, CanMapPin, nameof(MapByOppositePinOrdersCommand), this));
            }
        }

        private void MapByOppositePinOrders(object obj)
        {
            var partMap = GetPartMap();
            if (partMap is not null)
            {
                // Same flow as MapByPinOrder but with opposite pin ordering.
                FirstItem!.MapPins(partMap, PinMappingType.OppositePinOrder);
            }
        }

        public ICommand MapByPairsCommand
        {
            get
            {
                return mapByPairsCommand ?? (mapByPairsCommand = new RelayCommand(MapByPairs, CanMapPin, nameof(MapByPairsCommand), this));
            }
        }

        private void MapByPairs(object obj)
        {
            var partMap = GetPartMap();
            if (partMap is not null)
            {
                // Maps pins pairwise using the BrutForce mapping type.
                FirstItem!.MapPins(partMap, PinMappingType.BrutForce);
            }
        }

        /// <summary>
        /// A selected part map takes priority. Otherwise the part is found as the first mated part
        /// whose pin collection contains a pin matching the selected pin map's parent. The result
        /// is null when nothing is selected or no part matches.
        /// </summary>
        private IDrawingObjectMatedPartMap GetPartMap()
        {
            IDrawingObjectMatedPartMap partMap = null;
            if (SelectedPartMap == null)
            {
                if (SelectedPinsMap != null)
                {
                    partMap = MatedParts.FirstOrDefault(w => w.MatedPinsCollection.Any(pin => pin.ComparePin(selectedPinsMap.ParentObject)))?.ParentObject;
                }
            }
            else
            {
                partMap = SelectedPartMap.ParentObject;
            }
            return partMap;
        }
        #endregion Map Pins

        #region Mate component

        [HiddenForMultiselection]
        public SdParametrizedViewModel MatedComponent
        {
            get => matedComponent;
            set
            {
                // Raises PropertyChanged on every assignment, even of the same value. A non-null
                // component is subscribed so its edits trigger a reload of this entry.
                matedComponent = value;
                OnPropertyChanged(nameof(MatedComponent));
                if (matedComponent != null)
                {
                    matedComponent.PropertyChanged += OnMatedComponentPropertyChanged;
                }
            }
        }
        private void OnMatedComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skips the reload while either view model is reloading, or when the change is
            // IsReloading itself, so the two instances do not keep reloading each other.
            if (IsReloading || matedComponent.IsReloading || e.PropertyName == nameof(IsReloading))
            {
                return;
            }

            Reload();
        }

        /// <summary>
        /// Init-only. Nested instances skip building their own mated component in ReloadParts,
        /// which keeps the chain to a single level.
        /// </summary>
        public bool IsNested { private get; init; }

        public static SdParametrizedViewModel CreateMatedComponentViewModel(SdParametrizedDataObject dataObject, IColorService colorService, IVaultHelperService vaultHelperService)
        {
            // Only connection-entry and module-entry data objects get a view model, both flagged
            // as nested. Any other type, or null, yields null.
            SdParametrizedViewModel viewModel = dataObject switch
            {
                SdConnectionEntryDataObject => new SdConnectionEntryViewModel(colorService, vaultHelperService) { IsNested = true },
                SdModuleEntryDataObject => new SdModuleEntryViewModel(colorService, vaultHelperService) { IsNested = true },
                _ => null
            };

            if (viewModel is null)
            {
                return null;
            }

            // The nested view model always wraps exactly the one mated data object.
            viewModel.DataObjects = new SdParametrizedDataObject[] { dataObject };
            return viewModel;
        }

        #endregion Mate component

        #region Parts and pins maps

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdMatedPartsWrapper> MatedParts
        {
            get { return matedParts ?? (matedParts = GetWrapperCollection<SdMatedPartsWrapper>("MatedParts")); }
        }

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdMatedPinsWrapper> MatedPins
        {
            get { return matedPins ?? (matedPins = GetWrapperCollection<SdMatedPinsWrapper>("MatedPins")); }
        }


        /// <summary>
        /// Selection used by GetPartMap and CanMapPin. It raises PropertyChanged only when the
        /// reference changes.
        /// </summary>
        public SdMatedPartsWrapper SelectedPartMap
        {
            get
            {
                return selectedPart;
            }
            set
            {
                if (value != selectedPart)
                {
                    selectedPart = value;
                    OnPropertyChanged("SelectedPartMap");
                }
            }
        }

        /// <summary>
        /// Used by GetPartMap when no part map is selected, to locate the owning mated part.
        /// </summary>
        public SdMatedPinsWrapper SelectedPinsMap
        {
            get
            {
                return selectedPinsMap;
            }
            set
            {
                if (value != selectedPinsMap)
                {
                    selectedPinsMap = value;
                    OnPropertyChanged("SelectedPinsMap");
                }
            }
        }


        #endregion Parts and pins maps

        #region Reload

        /// <summary>
        /// Runs as async void, so callers do not wait for the supply-chain and vault loads at the
        /// end. Addresses are reset before base.OnReload and the parts after it, so each is rebuilt
        /// from the current data objects.
        /// </summary>
        protected override async void OnReload()
        {
            ReloadAddresses();
            base.OnReload();

            ReloadParts();

            UpdateDependentProperties(nameof(DesignatorLockPropertyValue));

            // Cancels a vault load that is still in flight and creates a new token source, so the
            // load started below is not cancelled immediately.
            if (VaultSource.IsLoading)
            {
                vaultSourceCancelTokenSource.Cancel();
                vaultSourceCancelTokenSource = new CancellationTokenSource();
            }
            // Clears the cache and notifies listeners, so the next Source read comes from the
            // reloaded data object.
            source = null;
            OnPropertyChanged(nameof(Source));
            ConnectionEntryIssuesViewModel.Reload();
            // Drops any error left from an earlier add-part attempt, because it no longer applies
            // to the reloaded entry.
            ClearValidationErrors(nameof(Part));

            // The supply-chain reload is awaited before the vault load starts, so the two run one
            // after the other.
            await SupplyChainViewModel.ReloadAsync();
            await VaultSource.LoadDataAsync(vaultSourceCancelTokenSource.Token);
        }

        private void ReloadAddresses()
        {
            // Nulling the field and then reading Addresses creates a fresh collection before
            // change notification is raised.
            addresses = null;
            Addresses.NotifyPropertiesChanged();
        }

        private void ReloadParts()
        {
            matedParts = null;
            matedPins = null;
            // Nested instances keep no mated component of their own.
            if (!IsNested)
            {
                // The previous mated view model is disposed before it is replaced.
                matedComponent?.Dispose();
                matedComponent = null;
                // If the data object's MatedComponent is null, the discard arm of the factory
                // switch returns null and MatedComponent becomes null.
                SdParametrizedDataObject component = (SdParametrizedDataObject)GetDataObjectPropertyValue("MatedComponent");
                MatedComponent = CreateMatedComponentViewModel(component, colorService, vaultHelperService);
            }
            MatedParts.NotifyPropertiesChanged();
            MatedPins.NotifyPropertiesChanged();
        }

        #endregion Reload

        #region Add Part and remove Part commands

        public ICommand AddPartToEntryCommand
        {
            get
            {
                return addPartToEntryCommand
                    ?? (addPartToEntryCommand = new RelayCommand(AddPartToEntry, p => TerminationType != TerminationType.Wire, nameof(AddPartToEntryCommand), this));
            }
        }

        private void AddPartToEntry(object obj)
        {
            // The data object fills in error on failure. That message becomes the single error for
            // Part, and a successful add clears it.
            string error = string.Empty;
            if (!FirstItem.AddPartToEntry(ref error))
            {
                AddValidationError(nameof(Part), error);
                return;
            }
            ClearValidationErrors(nameof(Part));
        }

        public ICommand RemovePartFromEntryCommand
        {
            get
            {
                return removePartFromEntryCommand
                    ?? (removePartFromEntryCommand = new RelayCommand(RemovePartFromEntry, p => TerminationType != TerminationType.Wire, nameof(RemovePartFromEntryCommand), this));
            }
        }

        private void RemovePartFromEntry(object obj)
        {
            // Removing a part also clears any pending Part error.
            FirstItem.RemovePartFromEntry();
            ClearValidationErrors(nameof(Part));
        }

        #endregion Add Part and remove Part commands

        #region ValidateLink and validation

        public ICommand ValidateLinkCommand
        {
            get
            {
                return validateLinkCommand ??
                       (validateLinkCommand = new RelayCommand(_ => ValidateLink(), IsValidComponentSource, nameof(ValidateLinkCommand), this));
            }
        }

        private void ValidateLink()
        {
            // Elapsed time is recorded in the finally block, so it is logged even when validation
            // throws.
            var stopwatch = StartRecordTime();
            try
            {
                FirstItem?.ValidateLink();
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(ValidateLinkCommand));
            }
        }

        private bool IsValidComponentSource(object obj)
        {
            return IsVisibleVaultSource;
        }

        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource => VaultSource?.IsInVault ?? false;

        public ComponentSource Source
        {
            get
            {
                // A null data-object value returns Schematic without caching it, so each later get
                // queries the data object again until a value appears.
                if (!source.HasValue)
                {
                    object item = GetDataObjectPropertyValue(nameof(Source));
                    if (item == null)
                    {
                        return ComponentSource.Schematic;
                    }
                    source = (ComponentSource)item;
                }

                return source.Value;
            }

            set
            {
                // Compares against the nullable cache, so a set made while the cache is empty
                // always counts as a change and raises notifications.
                if (source != value)
                {
                    source = value;
                    OnPropertyChanged(nameof(Source));
                    UpdateDependentProperties(nameof(Source));
                }
            }
        }

        /// <summary>
        /// Only data objects whose IsAvailable is true are exposed as revisions. The result is null
        /// when there are no data objects.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjects?.Where(x => x.IsAvailable);
        public void EndUpdate()
        {
            // Forwards to the base overload with true.
            base.EndUpdate(true);
        }

        public SdConnectionEntryIssuesViewModel ConnectionEntryIssuesViewModel { get; }

        public SdSupplyChainViewModel SupplyChainViewModel { get; }

        /// <summary>
        /// These read from FirstItem without a null check, so they describe only the first data
        /// object.
        /// </summary>
        public string VaultGUID => FirstItem.VaultGUID;
        public string ItemGUID => FirstItem.ItemGUID;
        public string RevisionGUID => FirstItem.RevisionGUID;

        /// <summary>
        /// Returns null for a null or unknown property name. Otherwise it returns the stored
        /// single-element array.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            if (errorsByPropertyName.TryGetValue(propertyName, out string[] value))
            {
                return value;
            }

            return null;
        }

        private void ClearValidationErrors(string propertyName)
        {
            // ErrorsChanged is raised only when an entry was actually removed, so clearing a
            // property with no error is silent.
            if (errorsByPropertyName.TryGetValue(propertyName, out string[] value))
            {
                errorsByPropertyName.Remove(propertyName);
                RaiseErrorsChanged(propertyName);
            }
        }

        private void AddValidationError(string propertyName, string error)
        {
            // Replaces any previous error for the property instead of adding to it.
            errorsByPropertyName[propertyName] = new[] { error };
            RaiseErrorsChanged(propertyName);
        }

        private void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion ValidateLink and validation

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdConnectionEntryDataObject);
        #region Methods and properties that wrap DataObject properties/methods

       [ViewGeneratorIgnore]
        public IEnumerable<SdConnectionEntryDataObject> DataObjects
        {
            // Casts every stored object to SdConnectionEntryDataObject, so a foreign type in
            // DataObjectsInternal would fail when the sequence is enumerated.
            get { return DataObjectsInternal?.Cast<SdConnectionEntryDataObject>(); }
            set
            {
                // Assigning the same sequence reference is ignored, with no notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Entry";
            }
        }

        [DisplayName("System Entry")]
        [HiddenWhenPlacing]
        public bool IsSystem
        {
            get
            {
                return GetIsSystem();
            }
            set
            {
                // The guard is reset in finally, so an exception in SetIsSystem does not leave
                // later sets blocked.
                if (!supressIsSystem)
                {
                    try
                    {
                        supressIsSystem = true;
                        SetIsSystem(value);
                    }
                    finally
                    {
                        supressIsSystem = false;
                    }
                }
            }
        }

        [DisplayName("Can change IsSystem")]
        public bool CanChangeIsSystem
        {
            get
            {
                return GetCanChangeIsSystem();
            }
        }

        [DisplayName("Can change TerminationType")]
        public bool CanChangeTerminationType
        {
            get
            {
                return GetCanChangeTerminationType();
            }
        }

        [DisplayName("Number of pins")]
        [HiddenWhenPlacing, HiddenForMultiselection]
        public int NumberOfPins
        {
            get
            {
                return GetNumberOfPins();
            }
        }

        [DisplayName("Entry Number")]
        [HiddenWhenPlacing, HiddenForMultiselection]
        public int EntryNumber
        {
            get
            {
                return GetEntryNumber();
            }
        }

        [DisplayName("Type")]
        [HiddenWhenPlacing]
        public EntryType EntryType
        {
            get
            {
                return GetEntryType();
            }
            set
            {
                if (!supressEntryType)
                {
                    try
                    {
                        supressEntryType = true;
                        SetEntryType(value);
                    }
                    finally
                    {
                        supressEntryType = false;
                    }
                }
            }
        }

        [DisplayName("Part")]
        [HiddenWhenPlacing, HiddenForMultiselection]
        public string Part
        {
            get
            {
                return GetPart();
            }
        }

        [DisplayName("Termination Type")]
        [HiddenWhenPlacing]
        public TerminationType TerminationType
        {
            get
            {
                return GetTerminationType();
            }
            set
            {
                if (!supressTerminationType)
                {
                    try
                    {
                        supressTerminationType = true;
                        SetTerminationType(value);
                    }
                    finally
                    {
                        supressTerminationType = false;
                    }
                }
            }
        }

        [DisplayName("First Child Designator")]
        [HiddenWhenPlacing]
        public string FirstChildDesignator
        {
            get
            {
                return GetFirstChildDesignator();
            }
            set
            {
                if (!supressFirstChildDesignator)
                {
                    try
                    {
                        supressFirstChildDesignator = true;
                        SetFirstChildDesignator(value);
                    }
                    finally
                    {
                        supressFirstChildDesignator = false;
                    }
                }
            }
        }

        [DisplayName("Last Child Designator")]
        [HiddenWhenPlacing]
        public string LastChildDesignator
        {
            get
            {
                return GetLastChildDesignator();
            }
        }

        /// <summary>
        /// Each getter returns a fixed default when there are no data objects (false, 0,
        /// FemaleEntry, null or Connector). Otherwise it unboxes the data-object value, which must
        /// match the property type.
        /// </summary>
        private bool GetIsSystem()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)this.GetDataObjectPropertyValue("IsSystem");
        }

        private void SetIsSystem(bool newValue)
        {
            this.SetDataObjectPropertyValue("IsSystem", newValue);
            OnPropertyChanged("IsSystem");
        }

        private bool GetCanChangeIsSystem()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)this.GetDataObjectPropertyValue("CanChangeIsSystem");
        }

        private bool GetCanChangeTerminationType()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)this.GetDataObjectPropertyValue("CanChangeTerminationType");
        }

        private int GetNumberOfPins()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (int)this.GetDataObjectPropertyValue("NumberOfPins");
        }

        private int GetEntryNumber()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (int)this.GetDataObjectPropertyValue("EntryNumber");
        }

        private EntryType GetEntryType()
        {
            if (DataObjectsInternal == null)
            {
                return EntryType.FemaleEntry;
            }

            return (EntryType)this.GetDataObjectPropertyValue("EntryType");
        }

        private void SetEntryType(EntryType newValue)
        {
            this.SetDataObjectPropertyValue("EntryType", newValue);
            OnPropertyChanged("EntryType");
        }

        private string GetPart()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)this.GetDataObjectPropertyValue("Part");
        }

        private TerminationType GetTerminationType()
        {
            if (DataObjectsInternal == null)
            {
                return TerminationType.Connector;
            }

            return (TerminationType)this.GetDataObjectPropertyValue("TerminationType");
        }

        private void SetTerminationType(TerminationType newValue)
        {
            this.SetDataObjectPropertyValue("TerminationType", newValue);
            OnPropertyChanged("TerminationType");
        }

        private string GetFirstChildDesignator()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)this.GetDataObjectPropertyValue("FirstChildDesignator");
        }

        private void SetFirstChildDesignator(string newValue)
        {
            this.SetDataObjectPropertyValue("FirstChildDesignator", newValue);
            OnPropertyChanged("FirstChildDesignator");
        }

        private string GetLastChildDesignator()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)this.GetDataObjectPropertyValue("LastChildDesignator");
        }

        #endregion // Methods and properties that wrap DataObject properties/methods

        /// <summary>
        /// Applies fixed enabled and visibility rules that depend on TerminationType and the
        /// harness-source feature flag.
        /// </summary>
        private sealed class HidePropertiesForWireTermination
            : BaseBehavior<SdConnectionEntryViewModel>
        {
            public HidePropertiesForWireTermination(SdConnectionEntryViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool GetPropertyEnabled(string propertyName)
            {
                // These three properties are always disabled, whatever the termination type.
                if (propertyName == nameof(ViewModel.CommentLocked)
                    || propertyName == nameof(ViewModel.CommentVisible)
                    || propertyName == nameof(ViewModel.LastChildDesignator))
                {
                    return false;
                }

                return base.GetPropertyEnabled(propertyName);
            }

            public override bool GetPropertyVisible(string propertyName)
            {
                // TerminationType is hidden whenever the data object reports that it cannot be
                // changed.
                if (propertyName == nameof(ViewModel.TerminationType) && !ViewModel.CanChangeTerminationType)
                {
                    return false;
                }

                // && binds tighter than ||. With the flag on, any non-Connector type hides
                // Designator. With it off, only Jumper does. Every other case hides both child
                // designators; for example, flag off with Wire hides First and Last Child
                // Designator but shows Designator.
                if (SystemDesignFeaturesHelper.IsHarnessSourceEnabled() && ViewModel.TerminationType != TerminationType.Connector
                    || !SystemDesignFeaturesHelper.IsHarnessSourceEnabled() && ViewModel.TerminationType == TerminationType.Jumper)
                {
                    if (propertyName == nameof(ViewModel.Designator))
                    {
                        return false;
                    }
                }
                else
                {
                    if (propertyName == nameof(ViewModel.FirstChildDesignator) ||
                        propertyName == nameof(ViewModel.LastChildDesignator))
                    {
                        return false;
                    }
                }

                // Wire termination additionally hides the entry, pin, part and revision
                // properties, which matches the part commands being disabled for Wire.
                if (ViewModel.TerminationType == TerminationType.Wire)
                {
                    switch (propertyName)
                    {
                        case nameof(ViewModel.EntryNumber):
                        case nameof(ViewModel.EntryType):
                        case nameof(ViewModel.MatedPins):
                        case nameof(ViewModel.IsSystem):
                        case nameof(ViewModel.MatedParts):
                        case nameof(ViewModel.NumberOfPins):
                        case nameof(ViewModel.RevisionGUID):
                        case nameof(ViewModel.Part):
                            return false;
                    }
                }

                return base.GetPropertyVisible(propertyName);
            }

            /// <summary>
            /// Pushes the initial enabled and visible state for every property these rules touch,
            /// so the panel reflects them before any change notification arrives.
            /// </summary>
            public override void SetInitialState()
            {
                base.SetInitialState();

                UpdatePropertyEnabled(nameof(ViewModel.CommentLocked));
                UpdatePropertyEnabled(nameof(ViewModel.CommentVisible));
                UpdatePropertyEnabled(nameof(ViewModel.LastChildDesignator));
                UpdatePropertyVisible(nameof(ViewModel.FirstChildDesignator));
                UpdatePropertyVisible(nameof(ViewModel.LastChildDesignator));
                UpdatePropertyVisible(nameof(ViewModel.TerminationType));
                UpdatePropertyVisible(nameof(ViewModel.Designator));
                UpdatePropertyVisible(nameof(ViewModel.EntryNumber));
                UpdatePropertyVisible(nameof(ViewModel.EntryType));
                UpdatePropertyVisible(nameof(ViewModel.IsSystem));
                UpdatePropertyVisible(nameof(ViewModel.MatedParts));
                UpdatePropertyVisible(nameof(ViewModel.MatedPins));
                UpdatePropertyVisible(nameof(ViewModel.NumberOfPins));
                UpdatePropertyVisible(nameof(ViewModel.Part));
                UpdatePropertyVisible(nameof(ViewModel.RevisionGUID));
            }
        }
    }
}
