/*
 * Presents one or more module-entry data objects as editable properties, and offers commands that
 * map device pins against a mated part. Scalar properties are read and written through the base
 * class's data-object accessors. List properties come back as wrapper collections. OnReload
 * rebuilds those collections after the base reload and, unless IsNested is set, recreates the
 * mated-component view model. It then listens to that component so that any change to it reloads
 * this entry. A nested behavior hides the mated parts and pins lists when the mated component is a
 * connection entry with a wire termination.
 */
using Rt_SystemDesign;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Edp.Interfaces.DataHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    [WarmUp]
    public class SdModuleEntryViewModel : SdParametrizedViewModel
    {
        /// <summary>
        /// Used only when OnReload builds the mated-component view model.
        /// </summary>
        private readonly IColorService colorService;
        private readonly IVaultHelperService vaultHelperService;
        /// <summary>
        /// Each command is created lazily on first read and then reused.
        /// </summary>
        private ICommand mapByPinOrderCommand;
        private ICommand mapByOppositePinOrdersCommand;
        private ICommand mapByPairsCommand;
        /// <summary>
        /// Backs SelectedPartMap; GetPartMap checks this selection before the pin selection.
        /// </summary>
        private SdMatedPartsWrapper selectedPart;        
        private SdMatedPinsWrapper selectedPinsMap;
        private SdAddressWrapper selectedAddress;
        private ViewModelWrapperCollection<SdAddressWrapper> addresses;
        private ViewModelWrapperCollection<SdMatedPartsWrapper> matedParts;
        private ViewModelWrapperCollection<SdMatedPinsWrapper> matedPins;
        private SdParametrizedViewModel matedComponent;
        /// <summary>
        /// Set while SetIsSystem runs, so a write back into IsSystem during its own change
        /// notification does nothing.
        /// </summary>
        private bool supressIsSystem;
        private bool supressEntryType;
        /// <summary>
        /// When true, OnReload keeps the current mated component instead of disposing and
        /// rebuilding it.
        /// </summary>
        public bool IsNested { get; set; }

        public SdModuleEntryViewModel(IColorService colorService, IVaultHelperService vaultHelperService)
        {
            this.colorService = colorService;
            this.vaultHelperService = vaultHelperService;
            // Makes the visibility of MatedParts and MatedPins depend on the mated component's
            // termination type.
            AddBehavior(new HidePropertiesForWireTermination(this));
        }

        [ViewGeneratorIgnore]
        public SdModuleEntryDataObject FirstItem => DataObjects?.FirstOrDefault();

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdAddressWrapper> Addresses => addresses ?? (addresses = GetWrapperCollection<SdAddressWrapper>(nameof(Addresses)));

        public SdAddressWrapper SelectedAddress
        {
            get => selectedAddress;
            set
            {
                // Skipping equal values avoids raising change notifications that would trigger
                // bound refreshes for nothing.
                if (value == selectedAddress)
                {
                    return;
                }
                selectedAddress = value;
                OnPropertyChanged(nameof(SelectedAddress));
            }
        }

        #region Commands

        /// <summary>
        /// All three mapping commands share CanMapPin, so they are enabled and disabled together.
        /// </summary>
        public ICommand MapByPinOrderCommand =>
            mapByPinOrderCommand ??= new RelayCommand(MapByPinOrder, CanMapPin, nameof(MapByPinOrderCommand), this);

        // Maps the Device Pin by device's pins order
        private void MapByPinOrder(object parameter)
        {
            var partMap = GetPartMap();
            if (partMap is not null)
            {
                FirstItem?.MapPins(partMap, PinMappingType.MapByPinOrder);
            }
        }

        /// <summary>
        /// True only when some mated part has a key above zero and either a part or a pin row is
        /// selected; a null MatedParts disables all three commands.
        /// </summary>
        private bool CanMapPin(object parameter)
        {
          return  MatedParts != null && MatedParts.Any(m => m.MatedPart.HasValue && m.MatedPart.Value.Key > 0)
                 &&
                 (SelectedPartMap != null || SelectedPinsMap != null);
        }

        public ICommand MapByOppositePinOrdersCommand =>
            mapByOppositePinOrdersCommand ??= new RelayCommand(MapByOppositePinOrders, CanMapPin, nameof(MapByOppositePinOrdersCommand), this);

        //Maps the Device Pin by device's opposite pin orders
        private void MapByOppositePinOrders(object obj)
        {
            var partMap = GetPartMap();
            if (partMap is not null)
            {
                FirstItem.MapPins(partMap, PinMappingType.MapByOppositePinOrders);
            }
        }

        public ICommand MapByPairsCommand =>
            mapByPairsCommand ?? (mapByPairsCommand = new RelayCommand(MapByPairs, CanMapPin, nameof(MapByPairsCommand), this));

        //Maps the Device Pin by component pairs
        private void MapByPairs(object obj)
        {
            var partMap = GetPartMap();
            if (partMap is not null)
            {
                FirstItem.MapPins(partMap, PinMappingType.MapByPairs);
            }
        }

        /// <summary>
        /// Resolves the part map to pass to MapPins. A selected part wins. Otherwise it uses the
        /// first mated part whose pins include the selected pin's parent object. For example, with
        /// no part selected and a pin selected that belongs to no listed part, the result is null
        /// and the command does nothing.
        /// </summary>
        private IDrawingObjectMatedPartMap GetPartMap()
        {
            IDrawingObjectMatedPartMap partMap = null;
            if (SelectedPartMap is null)
            {
                if (SelectedPinsMap is not null)
                {
                    partMap = MatedParts.FirstOrDefault(w => w.MatedPinsCollection.Any(pin => pin.ComparePin(selectedPinsMap.ParentObject)))
                        ?.ParentObject;
                }
            }
            else
            {
                partMap = SelectedPartMap.ParentObject;
            }
            return partMap;
        }

        #endregion Commands

        [HiddenForMultiselection]
        public SdParametrizedViewModel MatedComponent
        {
            get => matedComponent;
            set
            {
                // No equality check here: each assignment raises the notification and subscribes
                // the new component's PropertyChanged to trigger a reload.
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
            // Skipped while either side is reloading, and for IsReloading changes themselves, so
            // that reload notifications do not bounce back into another Reload.
            if (IsReloading || matedComponent.IsReloading || e.PropertyName == nameof(IsReloading))
            {
                return;
            }
            Reload();
        }

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdMatedPartsWrapper> MatedParts
        {
            get => matedParts;
            set
            {
                matedParts = value;
                OnPropertyChanged(nameof(MatedParts));
            }
        }

        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SdMatedPinsWrapper> MatedPins
        {
            get => matedPins;
            set
            {
                matedPins = value;
                OnPropertyChanged(nameof(MatedPins));
            }
        }

        public SdMatedPartsWrapper SelectedPartMap
        {
            get => selectedPart;
            set
            {
                if (value == selectedPart)
                {
                    return;
                }
                selectedPart = value;
                OnPropertyChanged(nameof(SelectedPartMap));
            }
        }

        public SdMatedPinsWrapper SelectedPinsMap
        {
            get => selectedPinsMap;
            set
            {
                if (value == selectedPinsMap)
                {
                    return;
                }

                selectedPinsMap = value;
                OnPropertyChanged(nameof(SelectedPinsMap));
            }
        }

        protected override void OnReload()
        {
            //clear view collection since values might be updated  
            MatedParts = null;
            MatedPins = null;
            // Addresses is rebuilt before the base reload runs, while MatedParts and MatedPins
            // stay null until after it.
            ReloadAddresses();
            if (!IsNested)
            {
                // The old component is disposed before it is replaced. The new one is built from
                // the data object's MatedComponent value, cast to SdParametrizedDataObject.
                matedComponent?.Dispose();
                matedComponent = null;
                var connectionEntry = (SdParametrizedDataObject)GetDataObjectPropertyValue(nameof(MatedComponent));
                MatedComponent = SdConnectionEntryViewModel.CreateMatedComponentViewModel(connectionEntry, colorService, vaultHelperService);
            }
            // The collections are rebuilt after the base reload, so they reflect the reloaded data
            // objects.
            base.OnReload();
            MatedParts = GetWrapperCollection<SdMatedPartsWrapper>(nameof(MatedParts));
            MatedPins = GetWrapperCollection<SdMatedPinsWrapper>(nameof(MatedPins));
            // Refreshes whatever depends on DesignatorLockPropertyValue once the reload is
            // complete.
            UpdateDependentProperties(nameof(DesignatorLockPropertyValue));
        }

        private void ReloadAddresses() 
        {
            // Clearing the field makes the Addresses getter below create a fresh collection before
            // it is notified.
            addresses = null;
            Addresses.NotifyPropertiesChanged();
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdModuleEntryDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SdModuleEntryDataObject> DataObjects
        {
            // Cast throws InvalidCastException during enumeration if any element is not a
            // SdModuleEntryDataObject.
            get => DataObjectsInternal?.Cast<SdModuleEntryDataObject>();
            set
            {
                // This is a reference comparison; the same sequence instance does not raise a
                // notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Entry";

        [System.ComponentModel.DisplayName("System Entry")]
        [HiddenWhenPlacing]
        public bool IsSystem
        {
            get => GetIsSystem();
            set
            {
                // The flag is cleared in finally, so an exception from SetIsSystem does not leave
                // later writes blocked.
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

        [System.ComponentModel.DisplayName("Number of pins")]            
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public int NumberOfPins => GetNumberOfPins();

        [System.ComponentModel.DisplayName("Can change IsSystem")]            
        public bool CanChangeIsSystem => GetCanChangeIsSystem();

        [System.ComponentModel.DisplayName("Entry Number")]            
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public int EntryNumber => GetEntryNumber();

        [System.ComponentModel.DisplayName("Type")]            
        [HiddenWhenPlacing]
        public EntryType EntryType
        {
            get => GetEntryType();
            set
            {
                // Same re-entry guard as IsSystem, using its own flag so the two properties do not
                // block each other.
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

        /// <summary>
        /// With no data objects this returns false. Otherwise the value is unboxed, so it must be a
        /// boxed bool.
        /// </summary>
        private bool GetIsSystem()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue(nameof(IsSystem));
        }

        private void SetIsSystem(bool newValue)
        {
            // The value is written to the data objects first, so the notification reports the
            // stored value.
            SetDataObjectPropertyValue(nameof(IsSystem), newValue);
            OnPropertyChanged(nameof(IsSystem));
        }

        /// <summary>
        /// Returns 0 when there are no data objects, which is the same as an entry with no pins.
        /// </summary>
        private int GetNumberOfPins()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (int)GetDataObjectPropertyValue(nameof(NumberOfPins));
        }

        private bool GetCanChangeIsSystem()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue(nameof(CanChangeIsSystem));
        }

        /// <summary>
        /// Returns 0 when there are no data objects; otherwise it unboxes the value stored on the
        /// data objects.
        /// </summary>
        private int GetEntryNumber()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (int)GetDataObjectPropertyValue(nameof(EntryNumber));
        }

        /// <summary>
        /// Falls back to etRegular when there are no data objects, so the Type editor always has a
        /// value.
        /// </summary>
        private EntryType GetEntryType()
        {
            if (DataObjectsInternal == null)
            {
                return EntryType.etRegular;
            }
            return (EntryType)GetDataObjectPropertyValue(nameof(EntryType));
        }

        private void SetEntryType(EntryType newValue)
        {
            SetDataObjectPropertyValue(nameof(EntryType), newValue);
            OnPropertyChanged(nameof(EntryType));
        }


        /// <summary>
        /// Attached in the constructor; controls the visibility of the two mated lists for
        /// wire-terminated connections.
        /// </summary>
        private sealed class HidePropertiesForWireTermination(SdModuleEntryViewModel viewModel) : BaseBehavior<SdModuleEntryViewModel>(viewModel)
        {
            public override bool GetPropertyVisible(string propertyName)
            {
                // Hides MatedParts and MatedPins only when the mated component is a connection
                // entry whose TerminationType is ttWire. For example, a null component or any
                // other termination falls through to the base rule.
                if (ViewModel.MatedComponent is SdConnectionEntryViewModel
                    {
                        TerminationType: TerminationType.ttWire
                    }
                    && (propertyName == nameof(ViewModel.MatedParts) || propertyName == nameof(ViewModel.MatedPins)))
                {
                    return false;
                }

                return base.GetPropertyVisible(propertyName);
            }

            public override void SetInitialState()
            {
                base.SetInitialState();
                // After the base state is set, the two lists are re-evaluated so their visibility
                // matches the current mated component.
                UpdatePropertyVisible(nameof(ViewModel.MatedParts));
                UpdatePropertyVisible(nameof(ViewModel.MatedPins));
            }
        }
    }
}
