/*
 * Shows the current board's drill layer pairs as a combo box for the selected primitives and
 * writes the chosen pair back to all of them through the shared update strategy. The constructor
 * and Update rebuild the item list from the helper service first, then pick the item whose name
 * matches the first primitive's pair, because the selection is searched in Items. Picking a new
 * item sends its model to every unchecked primitive, raises change notifications and notifies the
 * dependent property view models. A command opens the layer stack manager on its vias tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillPair;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// supports next API:
    /// void SetPcbDrillLayerPair( IPCB_DrillLayerPair Value )
    /// IPCB_DrillLayerPair GetPcbDrillLayerPair()
    /// </summary>
    internal class DrillPairViewModel : PropertyViewModelBase<IDrillPairDataObject>, ISimpleComboBoxPropertyViewModel
    {
        /// <summary>
        /// Taken from the shared data in the constructor; every drill pair write goes through it.
        /// </summary>
        protected readonly IUpdateStrategy updateStrategy;
        protected readonly IPcbHelperService pcbHelperService;
        protected readonly PcbPropertiesSharedData propertiesSharedData;

        /// <summary>
        /// Type GUIDs of the view models this property reports as dependents through
        /// DependentPropertiesIds.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = 
        {
            typeof(PadViaStackViewModel).GUID,
            typeof(PadViaVisualizerViewModel).GUID,
            typeof(ViaTypesAndFeaturesViewModel).GUID
        };

        /// <summary>
        /// Set directly by SetupSelectedItem so that a refresh does not write back to the
        /// primitives. It is null when the first primitive has no pair or no item has a matching
        /// name.
        /// </summary>
        private ISimpleComboBoxItemPropertyViewModel selectedItem;
        /// <summary>
        /// Refilled as a whole with change events suppressed; callers raise notifications
        /// themselves.
        /// </summary>
        private readonly ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel> observableItems = new ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel>();

        public DrillPairViewModel( IReadOnlyList<IDrillPairDataObject> dataObjects, IPcbHelperService pcbHelperService, PcbPropertiesSharedData propertiesSharedData )
            : base( dataObjects )
        {
            this.pcbHelperService = pcbHelperService;
            this.propertiesSharedData = propertiesSharedData;
            LsmDialogCommand = new SimpleCommand( RunLsmDialog );

            updateStrategy = propertiesSharedData.UpdateStrategy;
            SetupItems();
            SetupSelectedItem();
        }

        public override string PropAutomationId => "DrillPair";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            // Every item in Items is built by SetupItems as a DrillPairItemViewModel, so the cast
            // holds.
            foreach (DrillPairItemViewModel item in Items.Cast<DrillPairItemViewModel>())
            {
                item.ReleaseModel();
            }
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            // SetupSelectedItem assigns the field and bypasses the setter, so the notifications
            // below are raised by hand.
            SetupItems();
            SetupSelectedItem();
            OnPropertyChanged( nameof( SelectedItem ) );
            OnPropertyChanged(nameof(SelectedItemIsDefined));
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings( this );
        }

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitiveByReuseBlock;
        }

        public string Name
        {
            get
            {
                // The label becomes the via type text as soon as any checked object is
                // template-based.
                if ( !DataObjectsChecked.Any( primitive => primitive is PcbViaTemplateBasedDataObject ) )
                {
                    return Resources.NetInfoEditor_Name;
                }
                else
                {
                    return Resources.ViaType;
                }
            }
        }

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => observableItems;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // A null value leaves the primitives untouched, and re-selecting the same instance
                // does not repeat the write.
                if ( value == null || ReferenceEquals( value, selectedItem ) )
                {
                    return;
                }

                selectedItem = value;

                // The pair is read once here and then used by the update lambda for every
                // primitive.
                var selectedDrillLayerPair = ( (DrillPairItemViewModel)selectedItem ).Model;
                updateStrategy.ExecuteUpdate( DataObjectsUnchecked, primitive =>
                {
                    primitive.SetPcbDrillLayerPair( selectedDrillLayerPair );
                }, PropertyId, nameof( DrillPair ), true );

                OnPropertyChanged( nameof( SelectedItem ) );
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                // Dependents are notified only after the write, so they read the new pair.
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined
        {
            // The primitives are compared by pair name; a primitive with no pair gives a null
            // name.
            get => GetIsPropertyValueDefined( primitive => primitive.GetPcbDrillLayerPair()?.GetState_Name() );
        }

        public ICommand LsmDialogCommand { get; }

        public bool IsLsmDialogAvailable => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.SingleObject;

        private void RunLsmDialog()
        {
            // A LayerStackId of "{X}" turns into "TabName=Vias|TabIndex=2|LayerStack=X". Without
            // an id the dialog opens with only the tab parameters.
            string cacheGuid = DataObjectsChecked?.FirstOrDefault()?.LayerStackId;
            string parameters = "TabName=Vias|TabIndex=2";
            if (!string.IsNullOrEmpty(cacheGuid))
            {
                parameters += $"|LayerStack={cacheGuid.Trim('{', '}')}";
            }

            pcbHelperService?.OpenLayerStackManagerDialog(parameters);
        }

        private void SetupItems()
        {
            // The pairs are ordered by low layer, then high layer, then pair type. For example,
            // pairs spanning layers 1–4 and 1–2 are listed as 1–2 first.
            IList<DrillPairItemViewModel> collection = pcbHelperService.GetDrillPairs((FirstObjectUnchecked as IPcbPrimitiveDataObject).CurrentBoard).Select( t => new DrillPairItemViewModel( t ) ).OrderBy( x => x.LayerLowNumber ).ThenBy( x => x.LayerHighNumber ).ThenBy( x => x.LayerPairType ).ToList();
            observableItems.ReplaceAllSuppressChangeEvents( collection );
        }

        private void SetupSelectedItem()
        {
            // SetupItems creates new wrappers on every call, so the match below goes by pair name
            // and not by reference.
            RT_PCB.IPCB_DrillLayerPair selectedPcbDrillLayerPair = FirstObjectUnchecked.GetPcbDrillLayerPair();
            if ( selectedPcbDrillLayerPair == null )
            {
                selectedItem = null;
                return;
            }

            selectedItem = Items.Cast<DrillPairItemViewModel>().FirstOrDefault( i => i.Name == selectedPcbDrillLayerPair.GetState_Name() );
        }
    }
}
