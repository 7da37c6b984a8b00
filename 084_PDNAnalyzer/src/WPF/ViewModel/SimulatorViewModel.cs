/*
 * Wraps a SimulatorManager for the main window. It builds one NetworkViewModel per network,
 * exposes the commands that change networks, nets, devices and regulators, and builds the result
 * tables. Every edit first changes the model: Model.Networks, a network's nets or PinModels, or
 * Model.VoltageRegulators. Each edit then calls Refresh, which has every network view model
 * refresh from the model and marks the template modified. A null result from an EditorDialog call
 * is treated as no change. Most commands act on CurrentNetworkViewModel, and their can-execute
 * checks keep them disabled while it is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using PDNA.DataModel;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Implementation.Editors;
using PDNAnalyzer.WPF.ViewModel.ResultTables;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A simulator as the main window shows it: its networks, the one the user is at, the commands and edits on
    /// them, and the result tables of its last run.
    /// </summary>
    public class SimulatorViewModel : ViewModelBase<SimulatorManager>
    {
        private NetworkViewModel currentNetworkViewModel;

        public SimulatorViewModel(SimulatorManager simulator)
        {
            Model = simulator;
            // Networks mirrors simulator.Networks in the same order; AddNetwork keeps the two
            // lists in step.
            Networks = new ObservableCollection<NetworkViewModel>(simulator.Networks.Select(x => new NetworkViewModel(x, simulator)));
            // This is null when the simulator has no networks, which the can-execute checks below
            // rely on.
            CurrentNetworkViewModel = Networks.FirstOrDefault();

            // The default name counts the networks before the add, so with two networks the new
            // one is "Network 3". The new network also becomes the current one.
            NewNetworkCommand = new PDNAnalyzer.WPF.ViewModel.RelayCommand(() => CurrentNetworkViewModel = AddNetwork(new NetworkModel { Name = "Network " + (Networks.Count + 1) }));
            EditNetCommand = new RelayCommand<NetViewModel>(EditNet, net => net != null && CurrentNetworkViewModel != null);
            ExtendNetCommand = new RelayCommand<NetViewModel>(ExtendNet, net => net != null && CurrentNetworkViewModel != null);
            // A device needs at least one power net and one ground net, because AddDevice places
            // it on the first of each.
            AddDeviceCommand = new RelayCommand<string>(AddDevice, kind => CurrentNetworkViewModel != null
                && CurrentNetworkViewModel.Model.PowerNets.Any() && CurrentNetworkViewModel.Model.GroundNets.Any());
            CopyLoadCommand = new RelayCommand<Tuple<ElementViewModel, ComponentObject>>(CopyLoad, CanCopyLoad);
            // The command is enabled only when the current element is an ElementViewModel, which
            // DeleteSelectedElement casts to directly.
            DeleteSelectedElementCommand = new PDNAnalyzer.WPF.ViewModel.RelayCommand(DeleteSelectedElement, () => CurrentNetworkViewModel?.CurrentElement is ElementViewModel);
            ShowSettingsWindowCmd = new PDNAnalyzer.WPF.ViewModel.RelayCommand(ShowSettings);
            ResetCurrentNetworkCommand = new PDNAnalyzer.WPF.ViewModel.RelayCommand(ResetCurrentNetwork, () => CurrentNetworkViewModel != null);
            // The command is enabled only when the regulator's other network is present in
            // Networks; running it makes that network current.
            GotoNetworkByVRMCommand = new RelayCommand<VRMViewModelBase>(vrm => CurrentNetworkViewModel = OtherNetwork(vrm), vrm => OtherNetwork(vrm) != null);
            // A regulator with no output network can be given a new one named after it; a
            // regulator named U5 gets "U5 Output".
            AddVRMToNewNetworkCommand = new RelayCommand<VRMViewModelBase>(
                vrm => AddVRMToNetwork(vrm, AddNetwork(new NetworkModel { Name = vrm.Name + " Output" })), vrm => vrm != null && vrm.Vrm.OutNetwork == null);
            // An existing network can take the output only if it is not the regulator's own input
            // network, so a regulator never feeds back into itself.
            AddVRMToExistingNetworkCommand = new RelayCommand<Tuple<VRMViewModelBase, NetworkViewModel>>(x => AddVRMToNetwork(x.Item1, x.Item2),
                x => x?.Item1 != null && x.Item1.Vrm.OutNetwork == null && x.Item2.Model != x.Item1.Vrm.InNetwork);
        }

        public ObservableCollection<NetworkViewModel> Networks { get; }

        public NetworkViewModel CurrentNetworkViewModel
        {
            get { return currentNetworkViewModel; }
            set { SetProperty(ref currentNetworkViewModel, value); }
        }

        /// <summary>
        /// Set when an edit changed a value the results are checked against.
        /// </summary>
        public bool SimulationLimitChanged { get; set; }

        public string GotoNetworkByVRMCommandName => "Go To Other Network Of VRM";

        public ICommand NewNetworkCommand { get; }

        public ICommand EditNetCommand { get; }

        public ICommand ExtendNetCommand { get; }

        public ICommand AddDeviceCommand { get; }

        public ICommand CopyLoadCommand { get; }

        public ICommand DeleteSelectedElementCommand { get; }

        public ICommand ShowSettingsWindowCmd { get; }

        public ICommand ResetCurrentNetworkCommand { get; }

        public ICommand GotoNetworkByVRMCommand { get; }

        public ICommand AddVRMToNewNetworkCommand { get; }

        public ICommand AddVRMToExistingNetworkCommand { get; }

        /// <summary>
        /// All typed edit entry points share EditElement; which dialog opens follows from the
        /// element's model.
        /// </summary>
        public void EditBattery(BatteryViewModel battery) => EditElement(battery);

        public void EditCurrentLoad(CurrentLoadViewModel load) => EditElement(load);

        public void EditResistorLoad(ResistorViewModel load) => EditElement(load);

        public void EditSeriesElement(SeriesElementViewModel element) => EditElement(element);

        public void EditPassives(PassivesViewModel passives) => EditElement(passives);

        public void EditLinearVRM(LinearVRMViewModel vrm) => EditElement(vrm);

        public void EditSwitchedModeVRM(SwitchedModeVRMViewModel vrm) => EditElement(vrm);

        public void EditSwitchedModeSenseVRM(SwitchedModeSenseVRMViewModel vrm) => EditElement(vrm);

        /// <summary>
        /// Checks the results again against the changed limits: the setup is solved again, where it has results.
        /// </summary>
        public void ReanalyzeResult()
        {
            // With no network results there is nothing to check again, so no simulation runs, but
            // the flag is still cleared.
            if (Model.SimulateResult.NetworkResults.Count > 0)
            {
                Model.Simulate();
            }
            SimulationLimitChanged = false;
        }

        public void ClearSelections()
        {
            foreach (NetworkViewModel network in Networks)
            {
                // Nets are cast to ISelectable so that they can be joined with the elements into
                // one sequence to deselect.
                foreach (ISelectable selectable in network.Nets.Cast<ISelectable>().Concat(network.Elements))
                {
                    selectable.Selected = false;
                }
            }
        }

        /// <summary>
        /// The tables of the last run by tab: every pin, every via, and each network's sources, loads, series
        /// elements, failed vias and worst margins.
        /// </summary>
        public List<KeyValuePair<string, ResultTable[]>> CreateResultTables()
        {
            // The Pins and Vias tabs come first and cover the whole simulator. After them comes
            // one tab per network, in Model.Networks order, keyed by the network's name.
            var tabs = new List<KeyValuePair<string, ResultTable[]>>
            {
                new KeyValuePair<string, ResultTable[]>("Pins", new ResultTable[] { new ResultTablePins(Model, "PinsTableID") }),
                new KeyValuePair<string, ResultTable[]>("Vias", new ResultTable[] { new ResultTableVias(Model, "ViasTableID") })
            };
            foreach (NetworkModel network in Model.Networks)
            {
                tabs.Add(new KeyValuePair<string, ResultTable[]>(network.Name, new ResultTable[]
                {
                    new ResultTableNetworkDetailsWorstMargins(Model, network, "Worst Margins"),
                    new ResultTableNetworkDetailsWorstPercentsMargins(Model, network, "Worst Margins (%)"),
                    new ResultTableNetworkDetailsVoltageSourcePerformanceSummary(Model, network, "Voltage Sources"),
                    new ResultTableNetworkDetailsLoadPerformanceSummary(Model, network, "Loads"),
                    new ResultTableNetworkDetailsSeriesElementPerformanceSummary(Model, network, "Series Elements"),
                    new ResultTableNetworkDetailsFailedViaSummary(Model, network, "Failed Vias")
                }));
            }
            return tabs;
        }

        private NetworkViewModel AddNetwork(NetworkModel network)
        {
            // The network joins the model first and then gets its view model, keeping Networks in
            // the same order as Model.Networks.
            Model.Networks.Add(network);
            var viewModel = new NetworkViewModel(network, Model);
            Networks.Add(viewModel);
            Model.TemplateModified = true;
            return viewModel;
        }

        private void Refresh()
        {
            // All networks are refreshed, not only the current one, since a regulator joins two
            // networks and a net may show in more than one.
            foreach (NetworkViewModel network in Networks)
            {
                network.Refresh(Model);
            }
            Model.TemplateModified = true;
        }

        /// <summary>
        /// The network on the regulator's other side from the current one.
        /// </summary>
        private NetworkViewModel OtherNetwork(VRMViewModelBase vrm)
        {
            // If the regulator's input is the current network, the output is the other side;
            // otherwise the input is. For a regulator from A to B with B current, the result is A.
            // A null output finds no match and gives null.
            NetworkModel other = vrm == null ? null : vrm.Vrm.InNetwork == CurrentNetworkViewModel?.Model ? vrm.Vrm.OutNetwork : vrm.Vrm.InNetwork;
            return Networks.FirstOrDefault(x => x.Model == other);
        }

        private void AddVRMToNetwork(VRMViewModelBase vrm, NetworkViewModel network)
        {
            // Only the output side is set here; the input network stays as it was.
            vrm.Vrm.OutNetwork = network.Model;
            Refresh();
        }

        /// <summary>
        /// The net the user picks in the place of this one.
        /// </summary>
        private void EditNet(NetViewModel net)
        {
            NetObject picked = EditorDialog.PickNet(Model, net.Model, net.IsGround);
            NetworkModel network = CurrentNetworkViewModel.Model;
            // Picking nothing, or the same net again, leaves the network unchanged.
            if (picked == null || picked == net.Model)
            {
                return;
            }
            // Replacing in place keeps the net's position. For example, power nets [A, B, C] with
            // B swapped for D become [A, D, C]. Position matters because AddDevice uses the first
            // net.
            List<NetObject> nets = (net.IsGround ? network.GroundNets : network.PowerNets).Select(x => x == net.Model ? picked : x).ToList();
            // The net lists are rebuilt through Clear and Add calls rather than changed in place.
            if (net.IsGround)
            {
                network.ClearGroundNets();
                nets.ForEach(network.AddGroundNet);
            }
            else
            {
                network.ClearPowerNets();
                nets.ForEach(network.AddPowerNet);
            }
            Refresh();
        }

        /// <summary>
        /// Another net the user picks joins the network beside this one.
        /// </summary>
        private void ExtendNet(NetViewModel net)
        {
            // Null is passed as the current net, because this call adds a net instead of replacing
            // one.
            NetObject picked = EditorDialog.PickNet(Model, null, net.IsGround);
            if (picked == null)
            {
                return;
            }
            if (net.IsGround)
            {
                CurrentNetworkViewModel.Model.AddGroundNet(picked);
            }
            else
            {
                CurrentNetworkViewModel.Model.AddPowerNet(picked);
            }
            Refresh();
        }

        /// <summary>
        /// A source ("Source") or current load ("Load") placed on a component with pins on the network's first
        /// power and ground nets.
        /// </summary>
        private void AddDevice(string kind)
        {
            NetworkModel network = CurrentNetworkViewModel.Model;
            // Any kind other than "Source" makes a current load. The first power net and first
            // ground net are offered as the device's nets.
            PowerGroundCompPinModel model = EditorDialog.EditPinModel(Model, kind == "Source" ? (PowerGroundCompPinModel)new BatterySourceModel() : new CurrentLoadModel(),
                network.PowerNets.First(), network.GroundNets.First(), "Add " + kind);
            if (model != null)
            {
                network.PinModels.Add(model);
                Refresh();
            }
        }

        /// <summary>
        /// A load can be copied to another component with pins on its power and ground nets.
        /// </summary>
        private static bool CanCopyLoad(Tuple<ElementViewModel, ComponentObject> target)
        {
            // Only loads with both terminals on nets can be copied; anything else, including a
            // null target, disables the command.
            var load = target?.Item1?.Model as PowerGroundLoadCompPinModel;
            // The target must be a different component with a pin on each of the load's nets. Pins
            // are matched by net name.
            return load?.PowerTerminal?.Net != null && load.GroundTerminal?.Net != null && target.Item2 != load.PowerTerminal.Component
                && target.Item2.Pins.Any(x => x.Net == load.PowerTerminal.Net.Name) && target.Item2.Pins.Any(x => x.Net == load.GroundTerminal.Net.Name);
        }

        private void CopyLoad(Tuple<ElementViewModel, ComponentObject> target)
        {
            var load = (PowerGroundLoadCompPinModel)target.Item1.Model;
            // The clone keeps the load's values, while its terminals are rebuilt on the target
            // component for the same two nets.
            var copy = (PowerGroundLoadCompPinModel)load.Clone();
            copy.PowerTerminal = TerminalModelUtils.CreateTerminalModel(load.PowerTerminal.Net, target.Item2, null);
            copy.GroundTerminal = TerminalModelUtils.CreateTerminalModel(load.GroundTerminal.Net, target.Item2, null);
            // The copy goes into the current network.
            CurrentNetworkViewModel.Model.PinModels.Add(copy);
            Refresh();
        }

        private void DeleteSelectedElement()
        {
            CompPinModel model = ((ElementViewModel)CurrentNetworkViewModel.CurrentElement).Model;
            // A model that is not among the current network's pin models is taken to be a
            // regulator, which is held in Model.VoltageRegulators instead.
            if (!CurrentNetworkViewModel.Model.PinModels.Remove(model))
            {
                Model.VoltageRegulators.Remove(model as VoltageRegulatorModel);
            }
            Refresh();
        }

        private void ShowSettings()
        {
            // Only the conductor settings are edited here; accepting them flags the limits as
            // changed so the results can be checked again.
            ConductorsSettings edited = EditorDialog.Edit(Model.Settings.Conductors, "Settings");
            if (edited != null)
            {
                Model.Settings.Conductors = edited;
                SimulationLimitChanged = true;
                Model.TemplateModified = true;
            }
        }

        /// <summary>
        /// The current network keeps its name and regulators but loses its nets and devices.
        /// </summary>
        private void ResetCurrentNetwork()
        {
            // Regulators survive because they are held in Model.VoltageRegulators, not in the
            // network's lists.
            NetworkModel network = CurrentNetworkViewModel.Model;
            network.ClearPowerNets();
            network.ClearGroundNets();
            network.PinModels.Clear();
            Refresh();
        }

        /// <summary>
        /// Edits a copy of the element's values; the copy takes the model's place when accepted.
        /// </summary>
        private void EditElement(ElementViewModel element)
        {
            CompPinModel edited = EditorDialog.Edit(element.Model, "Edit " + element.Name);
            // A null result leaves both the model and the flag unchanged.
            if (edited == null)
            {
                return;
            }
            // Pin models are searched in every network, not only the current one. A model found in
            // none is taken to be a regulator.
            NetworkModel network = Model.Networks.FirstOrDefault(x => x.PinModels.Contains(element.Model));
            if (network != null)
            {
                // Replacing at the same index keeps the element's place in the network's order.
                network.PinModels[network.PinModels.IndexOf(element.Model)] = edited;
            }
            else
            {
                // Regulators are replaced at the same index in the same way.
                int index = Model.VoltageRegulators.IndexOf((VoltageRegulatorModel)element.Model);
                Model.VoltageRegulators[index] = (VoltageRegulatorModel)edited;
            }
            // Any accepted edit sets the flag, whether or not a limit value actually changed.
            SimulationLimitChanged = true;
            Refresh();
        }
    }
}
