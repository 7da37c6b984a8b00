/*
 * Presents the kind of the selected PCB regions as a combo box property and writes a chosen kind
 * back to every selected region. The constructor picks an item list by document kind and then
 * derives the current selection from the regions. Update repeats that derivation when the objects
 * change. Setting SelectedItem sends the write through the shared update strategy, then raises its
 * own notifications and notifies the properties whose type ids are listed as dependents. The
 * property is read-only while the shared primitive lock flag is set, and hidden when the first
 * object's custom mask is in edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RegionKind;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RegionKindViewModel
        : PropertyViewModelBase<PcbRegionDataObject>, ISimpleComboBoxPropertyViewModel
    {
        /// <summary>
        /// Items offered in PCB documents: copper, cutout and board cutout. Both lists are static,
        /// so every instance shares the same item objects, and the setter's reference comparison
        /// against selectedItem works on these instances.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStaticPcb =
            new()
            {
                new RegionKindItemViewModel(TRegionKind.eRegionKind_Copper, Resources.RegionKind_Copper),
                new RegionKindItemViewModel(TRegionKind.eRegionKind_Cutout, Resources.RegionKind_Cutout),
                new RegionKindItemViewModel(TRegionKind.eRegionKind_BoardCutout, Resources.RegionKind_BoardCutout)
            };

        /// <summary>
        /// Used only when DocumentKind is "PCBLIB". It adds the cavity kind as a fourth choice.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStaticPcbLib =
            new()
            {
                new RegionKindItemViewModel(TRegionKind.eRegionKind_Copper, Resources.RegionKind_Copper),
                new RegionKindItemViewModel(TRegionKind.eRegionKind_Cutout, Resources.RegionKind_Cutout),
                new RegionKindItemViewModel(TRegionKind.eRegionKind_BoardCutout, Resources.RegionKind_BoardCutout),
                new RegionKindItemViewModel(TRegionKind.eRegionKind_Cavity, Resources.RegionKind_Cavity)
            };

        /// <summary>
        /// Returned through DependentPropertiesIds. These are the type GUIDs of the net
        /// information, net editor, layer and cavity height view models.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds =
        {
            typeof(NetInformationViewModel).GUID,
            typeof(NetEditorViewModel).GUID,
            typeof(LayerViewModel).GUID,
            typeof(RegionCavityHeightViewModel).GUID
        };

        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        public RegionKindViewModel(IReadOnlyList<PcbRegionDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Any document kind other than "PCBLIB", including null, falls back to the three-item
            // PCB list.
            Items = propertiesSharedData.DocumentKind == "PCBLIB"
                ? ItemsStaticPcbLib
                : ItemsStaticPcb;
            // Must run after Items is assigned, because SetupSelectedItem searches Items.
            SetupSelectedItem();
        }

        public override string PropAutomationId => "RegionKind";

        public string Name => Resources.RegionKind;
        public IList<ISimpleComboBoxItemPropertyViewModel> Items { get; }

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // A null value is ignored, so clearing the combo box writes nothing. Reselecting
                // the current item skips a redundant update and its notifications.
                if (value == null || value == selectedItem)
                {
                    return;
                }

                selectedItem = value;
                // This cast holds because both static lists contain only RegionKindItemViewModel
                // instances.
                var newValue = ((RegionKindItemViewModel)selectedItem).RegionKind;
                // The same kind is written to all selected regions as one update, identified by
                // PropertyId and the Kind property name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    region => { region.Kind = newValue; },
                    PropertyId, nameof(PcbRegionDataObject.Kind));
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                // Runs after the write, so dependent properties see the new kind.
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(region => region.Kind);

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            SetupSelectedItem();
            // An empty property name tells WPF bindings that every property of this object may
            // have changed.
            OnPropertyChanged(string.Empty);
        }

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive;
        }

        protected override bool IsVisibleOverride()
        {
            return !GetFromFirstObjectChecked(f => PcbHelper.IsCustomMaskInEditMode(f.WrappedPcbObject,
                out var _));
        }

        /// <summary>
        /// When the base check reports the kind as undefined, the selection is cleared to null.
        /// Otherwise the item matching the first region's kind is chosen. FirstOrDefault also
        /// yields null if that kind is not in Items, for example a cavity region shown in a PCB
        /// document.
        /// </summary>
        private void SetupSelectedItem()
        {
            if (!SelectedItemIsDefined)
            {
                selectedItem = null;
                return;
            }

            // ReSharper disable once PossibleNullReferenceException
            selectedItem = Items.Cast<RegionKindItemViewModel>().FirstOrDefault(i =>
                i.RegionKind == FirstObjectUnchecked.Kind);
        }
    }
}
