/*
 * Presents a net picker for the selected PCB objects. The constructor builds the Nets list from
 * the first object's nets, with a no-net entry pinned at index 0 and the rest sorted by name. It
 * then selects the entry that matches the first object's current net. Assigning SelectedNet,
 * whether directly, through NetString or through the assign command, writes that net to every data
 * object via the shared update strategy and raises change notifications, including for dependent
 * properties. Update rebuilds the list and the selection unless the update strategy reports that
 * this property is the one being updated.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetEditor;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Dxp.Classes;
using System.Windows.Input;
using Basic;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class NetEditorViewModel: PropertyViewModelBase<INetItemDataObject>
    {
        private readonly INavigationPcbService navigationPcbService;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        /// <summary>
        /// Stays null when the net value is not defined across the selection, or when the first
        /// object's net name matches no entry in Nets.
        /// </summary>
        private NetItemViewModel? selectedNet;
        public ObservableCollectionEx<NetItemViewModel> Nets { get; } = new ObservableCollectionEx<NetItemViewModel>();

        public NetEditorViewModel(IReadOnlyList<INetItemDataObject> dataObjects,
            INavigationPcbService navigationPcbService, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.navigationPcbService = navigationPcbService;
            this.propertiesSharedData = propertiesSharedData;
            // Taken from the shared data, so every view model built with the same shared data
            // writes through the same strategy.
            updateStrategy = propertiesSharedData.UpdateStrategy;
            NavigateToNetCommand = new SimpleCommand(NavigateToNet);
            AssignNetToObjectCommand = new SimpleCommand(AssignNetToObject);
            // SetupNets must run first, because SetupSelectedNet searches the Nets list that it
            // fills.
            SetupNets();
            SetupSelectedNet();
        }

        protected override bool IsVisibleOverride()
        {
            // Hides the editor when the first object is a custom mask in edit mode, or when any
            // selected region is a cavity, copper pour or polygon repour region.
            if (GetFromFirstObjectChecked(f => PcbHelper.IsCustomMaskInEditMode(f.WrappedPcbObject, out _)) ||
                PcbHelper.IsAnyRegionOfKind(DataObjectsChecked, TRegionKind.eRegionKind_Cavity) ||
                PcbHelper.IsAnyRegionOfKind(DataObjectsChecked, TRegionKind.eRegionKind_CopperPour) ||
                PcbHelper.IsAnyRegionOfKind(DataObjectsChecked, TRegionKind.eRegionKind_PolygonRepour))
            {
                return false;
            }

            return true;
        }

        protected override bool IsReadOnlyOverride()
        {
            // Read-only when the external flag is set or when a reuse block locks the primitive.
            return IsReadOnlyExternal || propertiesSharedData.IsLockPrimitiveByReuseBlock;
        }

        public override string PropAutomationId => "NetEditor";

        public override void ReleaseDataObjects()
        {
            // Releases the data objects held by the base, then the model held by each net item.
            ReleaseDataObjectsBase();
            
            //Release inner models
            foreach (NetItemViewModel net in Nets)
            {
                net.ReleaseModel();
            }
        }

        static readonly Guid[] DependentPropertyIds =
        {
            // NetInformation contains pin count from Net
            typeof(NetInformationViewModel).GUID
        };

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            // Skips the rebuild while this property's own write is running, so the list and
            // selection are not replaced during a change this view model started.
            if (updateStrategy.IsUpdatingProperty(PropertyId))
            {
                return;
            }
            
            SetupNets();
            SetupSelectedNet();
            // An empty property name makes bindings re-read every property.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Orders net items by Name with the alphanumeric comparator; it is only applied from index
        /// 1 onward.
        /// </summary>
        private class NetListComparator : IComparer<NetItemViewModel>
        {
            private readonly AlphaNumericComparator alphaNumericComparator = new AlphaNumericComparator();
            public int Compare(NetItemViewModel? x, NetItemViewModel? y)
            {
                return alphaNumericComparator.Compare(x?.Name, y?.Name);
            }
        }
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Net;
            yield return NetString;
        }

        public ICommand NavigateToNetCommand { get; }
        public ICommand AssignNetToObjectCommand { get; }

        /// <summary>
        /// Navigation is offered only in Local or OutOfCompilerScope display mode, and only when
        /// the first object has a net.
        /// </summary>
        public bool CanNavigateToNet => (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Local ||
                                        propertiesSharedData.DisplayMode ==
                                        PropertiesPanelDisplayMode.OutOfCompilerScope)
                                        && GetFromFirstObjectChecked(f => f.Net != null);
        
        public bool IsNetDefined => GetIsPropertyValueDefined(p => p.Net);

        public NetItemViewModel SelectedNet
        {
            get => selectedNet!;
            set
            {
                // A null value, such as a binding clearing the selection, is ignored and writes
                // nothing.
                if (value == null)
                {
                    return;
                }
                // Choosing a net whose name matches the current one, ignoring case, does not write
                // again. When nothing is selected yet, any choice goes on to the write.
                if (selectedNet != null && string.Equals(selectedNet.Name, value.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }
                selectedNet = value;
                // Writes the chosen net's model to all data objects, not just the first. Choosing
                // the no-net entry writes a null net.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => primitive.Net = selectedNet.Model,
                    PropertyId, nameof(INetItemDataObject.Net), false);
                OnPropertyChanged(nameof(SelectedNet));
                OnPropertyChanged(nameof(IsNetDefined));
                OnPropertyChanged(nameof(CanNavigateToNet));
                OnPropertyChanged(nameof(NetString));
                // Lets dependent view models such as the net information refresh, since pin count
                // follows the net.
                InvokeNotifyDependentProperties();
            }
        }

        public string NetString
        {
            // Can return null when no net is selected, despite the null-forgiving operator.
            get => SelectedNet?.ToString()!;
            set
            {
                // Looks up typed text case-insensitively; text that matches no net name leaves the
                // selection unchanged.
                NetItemViewModel? netItem = Nets?.FirstOrDefault(it =>
                    string.Equals(it.Name, value, StringComparison.CurrentCultureIgnoreCase));
                if (netItem != null)
                {
                    SelectedNet = netItem;
                }
            }
        }

        public bool IsAssignNetAvailable => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Local;

        public bool IsReadOnlyExternal { get; set; }

        #region Private methods

        private void SetupNets()
        {
            // The entry with a null model represents "no net" and always sits first in the list.
            var netList = new List<NetItemViewModel>
            {
                new NetItemViewModel(null)
            };
            // Nets come only from the first selected object, and null nets are skipped.
            netList.AddRange(FirstObjectUnchecked.EnumerateNets().Where(n => n != null).Select(n => new NetItemViewModel(n)));
            // Sorts only indices 1 to Count-1 so the no-net entry stays at index 0. For example,
            // with three nets the list has four items and Sort(1, 3, …) orders items 1 to 3.
            netList.Sort(1, netList.Count - 1, new NetListComparator());
            // Change events are suppressed here; Update raises a full property refresh afterwards.
            Nets.ReplaceAllSuppressChangeEvents(netList);
        }

        private void SetupSelectedNet()
        {
            if (!IsNetDefined)
            {
                selectedNet = null;
                return;
            }
            
            IPCB_Net? net = FirstObjectUnchecked.Net;
            if (net == null)
            {
                // First cannot fail here because SetupNets always adds the null-model entry.
                selectedNet = Nets.First(n => n.Model == null);
                return;
            }
            // Unlike the NetString lookup, this match is exact and case-sensitive.
            selectedNet = Nets.FirstOrDefault(n => n.Name == net.GetState_Name());
        }

        private void NavigateToNet()
        {
            navigationPcbService.NavigateToNet(DataObjectsUnchecked);
        }
        
        private void AssignNetToObject()
        {
            // An empty or null name from the net selection leaves the current net unchanged.
            string netName = PcbHelper.SelectNetForObject();
            if (!string.IsNullOrEmpty(netName) && Nets.Count > 0)
            {
                // If no entry has that name, FirstOrDefault yields null and the SelectedNet setter
                // ignores it.
                SelectedNet = Nets.FirstOrDefault(n => n.Name == netName);
            }
        }

        #endregion
    }
}
