/*
 * Lets the user choose one template via net for a set of via shielding data objects. SetupNets
 * fills Nets from the first object, with a leading item whose model is null, and SetupSelectedNet
 * then matches the first object's current net to an item in that list. Setting SelectedNet writes
 * the chosen net's model and name to every data object through the shared update strategy, then
 * raises change notices and notifies dependent properties. NetString and AssignNetToObjectCommand
 * both end in that same setter. Update rebuilds the list and the selection unless this property's
 * own write is still running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetEditor;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ShieldingTemplateViaNetViewModel : PropertyViewModelBase<IPcbViaShieldingDataObject>
    {
        private readonly PcbPropertiesSharedData _propertiesSharedData;
        private readonly IUpdateStrategy _updateStrategy;
        private NetItemViewModel _selectedNet;

        #region Properties

        public ObservableCollectionEx<NetItemViewModel> Nets { get; } = new ObservableCollectionEx<NetItemViewModel>();
        public ICommand AssignNetToObjectCommand { get; }

        public bool IsNetDefined => GetIsPropertyValueDefined(p => ((ITemplateViaNetDataObject)p).TemplateViaNet);

        public NetItemViewModel SelectedNet
        {
            get => _selectedNet;

            set
            {
                // A null value is ignored. The "no net" choice is the item with a null Model, not
                // null itself, so SetupSelectedNet's assignment of null leaves the previous
                // selection in place.
                if (value == null)
                {
                    return;
                }

                _selectedNet = value;

                // PropertyId here is the same key that Update checks with IsUpdatingProperty
                // before it rebuilds.
                _updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    primitive =>
                    {
                        ((ITemplateViaNetDataObject)primitive).TemplateViaNet = _selectedNet.Model;
                        ((ITemplateViaNetDataObject)primitive).TemplateViaNetName = _selectedNet.Name;
                    }, PropertyId, nameof(ITemplateViaNetDataObject.TemplateViaNet));

                OnPropertyChanged(nameof(SelectedNet));

                // IsNetDefined and NetString are both derived from the new value, so they are
                // raised as well.
                OnPropertyChanged(nameof(IsNetDefined));
                OnPropertyChanged(nameof(NetString));

                InvokeNotifyDependentProperties();
            }
        }

        public string NetString
        {
            get => SelectedNet?.ToString();
            set
            {
                // The match is on name, ignoring case under the current culture. Text that matches
                // no item leaves the selection unchanged.
                var newSelectedNet = Nets?.FirstOrDefault(it => string.Equals(it.Name, value, StringComparison.CurrentCultureIgnoreCase));

                if (newSelectedNet != null)
                {
                    SelectedNet = newSelectedNet;
                }
            }
        }

        public bool IsAssignNetAvailable =>
            _propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Default ||
            _propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Library;

        #endregion Properties

        public ShieldingTemplateViaNetViewModel(IReadOnlyList<IPcbViaShieldingDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            _propertiesSharedData = propertiesSharedData;
            _updateStrategy = propertiesSharedData.UpdateStrategy;

            AssignNetToObjectCommand = new SimpleCommand(AssignNetToObject);

            // SetupNets must run first, because SetupSelectedNet looks the selection up inside
            // Nets.
            SetupNets();
            SetupSelectedNet();
        }

        public override string PropAutomationId => "NetTemplateEditor";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();

            foreach (NetItemViewModel net in Nets)
            {
                net.ReleaseModel();
            }
        }

        /// <summary>
        /// After a change, InvokeNotifyDependentProperties is called for the fencing parameters
        /// view model, identified by its type GUID.
        /// </summary>
        public override Guid[] DependentPropertiesIds => new[] { typeof(ViaFencingShieldingParametersViewModel).GUID };

        public override void Update()
        {
            // If this property's own write is in progress, such as one started by the SelectedNet
            // setter, Nets and the selection are not rebuilt.
            if (_updateStrategy.IsUpdatingProperty(PropertyId))
            {
                return;
            }

            SetupNets();
            SetupSelectedNet();

            // An empty name signals that every property has changed.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Net;
            yield return NetString;
        }

        #region Private methods

        private void AssignNetToObject()
        {
            var netName = PcbHelper.SelectNetForObject();

            if (string.IsNullOrEmpty(netName) || Nets.Count <= 0)
            {
                return;
            }

            // This match is exact and case-sensitive. If no name matches, null goes to the setter,
            // which ignores it.
            var newNetItem = Nets.FirstOrDefault(n => n.Name == netName);
            SelectedNet = newNetItem;
        }

        private void SetupNets()
        {
            // Index 0 is the null-model "no net" item, and the first object's null nets are
            // dropped. For example, three nets give a list of four, and Sort(1, 3) orders only the
            // nets, so the placeholder stays first.
            var nets = new List<NetItemViewModel> { new NetItemViewModel(null) };
            nets.AddRange(((ITemplateViaNetDataObject)FirstObjectUnchecked).EnumerateNets()
                                               .Where(n => n != null)
                                               .Select(n => new NetItemViewModel(n)));

            nets.Sort(1, nets.Count - 1, new NetListComparator());

            // Change events are suppressed here. Update raises a change for all properties
            // afterwards.
            Nets.ReplaceAllSuppressChangeEvents(nets);
        }

        private void SetupSelectedNet()
        {
            if (!IsNetDefined)
            {
                SelectedNet = null;
                return;
            }

            var net = ((ITemplateViaNetDataObject)FirstObjectUnchecked).TemplateViaNet;

            if (net == null)
            {
                // A null net maps to the placeholder item that SetupNets always adds, so First
                // finds it.
                _selectedNet = Nets.First(n => n.Model == null);
            }
            else
            {
                // The field is written directly, bypassing the setter, so nothing is written back
                // to the objects. If no item matches the name, the previous selection is kept.
                _selectedNet = Nets.FirstOrDefault(n => n.Name == net.GetState_Name()) ?? _selectedNet;
            }
        }

        private sealed class NetListComparator : IComparer<NetItemViewModel>
        {
            private readonly AlphaNumericComparator _alphaNumericComparator = new AlphaNumericComparator(StringComparison.CurrentCulture, false);

            /// <summary>
            /// Items are ordered by Name with an alphanumeric comparison under the current culture.
            /// A null item compares as a null name.
            /// </summary>
            public int Compare(NetItemViewModel x, NetItemViewModel y) =>
                _alphaNumericComparator.Compare(x?.Name, y?.Name);
        }

        #endregion Private methods
    }
}
