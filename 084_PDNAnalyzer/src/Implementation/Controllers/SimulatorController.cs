/*
 * Connects the simulator panel's main view to a SimulatorManager. Reload reads the first network's
 * nets, source, loads and passives into the view's subviews. The pick, edit, delete, load/save and
 * simulate handlers turn view requests into changes of the simulator's networks and settings. Each
 * model change goes through SetupChanged, which marks the template modified, drops old results and
 * calls Reload, so the view is rebuilt from the models rather than patched. The three cached nets
 * are set by the pick handlers, turned into power nets and passives by UpdatePowerNets, and read
 * back from the network by Reload. Simulator events reach the controls only through the view's
 * Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PDNAnalyzer.Data;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Implementation.Editors;
using PDNAnalyzer.Implementation.View;
using PDNAnalyzer.Interfaces.View;
using PDNAnalyzer.Source_Code;
using Melnotro.PCB;
using PDNA.DataModel;
using CSharpPlugin;
using PDNAnalyzer.Common;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using PDNA.Common;
using PDNA.DataModel.ResultDataModel;
using PDNA.Services;
using PDNAnalyzer.Serialization;
using PDNAnalyzer.Source_Code.Server;
using RT_ClientServerInterface;

namespace PDNAnalyzer.Implementation.Controllers
{
    /// <summary>
    /// Holds two maps from the subviews Reload creates to the models they show; both are cleared
    /// and refilled on every Reload, so a subview finds its model only until the next Reload.
    /// </summary>
    class SimulatorController
    {
        #region events
        public delegate void MainViewUpdatedEventHandler(
            object sender, ViewUpdatedEventArgs e);

        /// <summary>
        /// Raised by NotifyViewUpdated after the main view has taken the new state, carrying
        /// whether simulation may start and the status text.
        /// </summary>
        public event MainViewUpdatedEventHandler MainViewUpdated;
        #endregion

        private MainView mainView;
        private SimulatorManager simulator;
        /// <summary>
        /// Filled by Reload and read by the load edit and delete handlers; a view not made by the
        /// last Reload finds no model here.
        /// </summary>
        private Dictionary<ILoadModelView, CompPinModel> viewToLoadMap = new Dictionary<ILoadModelView, CompPinModel>();
        /// <summary>
        /// Filled by Reload for each passive that got a component view; HandleEditPassives finds
        /// its passive only through this map.
        /// </summary>
        private Dictionary<IComponentView, PassiveModel> viewToPassiveMap = new Dictionary<IComponentView, PassiveModel>();

        /// <summary>
        /// The panel edits the simulator's first network: a source on its source power net, loads on its load
        /// power net (the last power net of the path from the source), and its ground net.
        /// </summary>
        private NetObject sourceNet;
        private NetObject loadNet;
        private NetObject groundNet;

        /// <summary>
        /// Registers itself on the view and hands the simulator to Commands before subscribing to
        /// the simulator's events.
        /// </summary>
        public SimulatorController(MainView mainView, SimulatorManager simulator)
        {
            mainView.SimulatorController = this;
            this.mainView = mainView;
            this.simulator = simulator;
            Commands.Simulator = simulator;

            // Removing before adding keeps this instance's progress handler attached once even if
            // the subscription code runs again.
            simulator.SimulationProgressChanged -= this.Simulator_SimulationProgressChanged;
            simulator.SimulationProgressChanged += this.Simulator_SimulationProgressChanged;
            simulator.ResultLoaded += Simulator_ResultLoaded;

            simulator.OnTemplateModified += Simulator_OnTemplateModified;
        }

        /// <summary>
        /// The template label is the template file's name, starred when that file exists and the
        /// setup differs from it, or "Recent configs" when there is no name; e.g. a modified setup
        /// from board.pdna shows "board *", and a null file name gives "Recent configs".
        /// </summary>
        private void UpdateTemplateConfig()
        {
            mainView.CurrentTemplate = Path.GetFileNameWithoutExtension(simulator.CurrentTemplateFile);
            if (File.Exists(simulator.CurrentTemplateFile) && simulator.TemplateModified)
            {
                mainView.CurrentTemplate = string.Format("{0} *", Path.GetFileNameWithoutExtension(simulator.CurrentTemplateFile));
            }
            if (string.IsNullOrEmpty(mainView.CurrentTemplate))
            {
                mainView.CurrentTemplate = "Recent configs";
            }

            if (simulator.Project != null)
            {
                // The recent list comes from the options kept per project file path, the same list
                // RememberTemplate updates.
                var projectSetting = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(simulator.Project.DM_ProjectFullPath());
                mainView.SetMostRecentTemplate(projectSetting.RecentConfigList);
            }
        }

        private void Simulator_OnTemplateModified(object sender, EventArgs e)
        {
            UpdateTemplateConfig();
        }


        /// <summary>
        /// Only the first network is shown and edited by this panel; ValidateSetup still checks
        /// every network. Null when there are no networks.
        /// </summary>
        private NetworkModel Network => simulator.Networks.FirstOrDefault();

        /// <summary>
        /// Null when there is no network or no battery source in it, so callers can use it before
        /// EnsureNetwork.
        /// </summary>
        private BatterySourceModel Source => Network?.PinModels.OfType<BatterySourceModel>().FirstOrDefault();

        /// <summary>
        /// Empty rather than null when there is no network, so it can be enumerated directly.
        /// </summary>
        private IEnumerable<PowerGroundLoadCompPinModel> Loads =>
            Network?.PinModels.OfType<PowerGroundLoadCompPinModel>() ?? Enumerable.Empty<PowerGroundLoadCompPinModel>();

        /// <summary>
        /// Shows the simulator's setup: the nets, the source and the loads (a view each), the conductivity and via
        /// wall thickness, the template name, and whether it can be simulated; results, where there are any.
        /// </summary>
        public void Reload()
        {
            NetworkModel network = Network;
            // The source net is the source's power net, or the network's first power net when
            // there is no source.
            sourceNet = Source?.PowerTerminal?.Net ?? network?.PowerNets.FirstOrDefault();
            // The load net is the first load's power net; without loads it is the last of several
            // power nets; with a single power net it keeps the previous loadNet only if the
            // network still contains it. E.g. power nets A,B,C and no loads give C; one power net
            // A with loadNet A (picked equal to the source net) keeps A.
            loadNet = Loads.FirstOrDefault()?.PowerTerminal?.Net
                ?? (network != null && network.PowerNets.Count() > 1 ? network.PowerNets.Last() : network?.PowerNets.Contains(loadNet) == true ? loadNet : null);
            groundNet = network?.GroundNets.FirstOrDefault();

            // The view is reset and both maps emptied before views are added again, so no old view
            // keeps mapping to a removed model.
            mainView.Reset();
            viewToLoadMap.Clear();
            viewToPassiveMap.Clear();
            UpdateNetView(mainView.SourcePowerNetView, sourceNet, "Source power net");
            UpdateNetView(mainView.LoadPowerNetView, loadNet, "Load power net");
            UpdateNetView(mainView.GroundNetView, groundNet, "Ground net");

            ISourceModelView sourceView = mainView.SourceView();
            BatterySourceModel source = Source;
            sourceView.Tag = source;
            // Defined with a source; Undefined, meaning one can be placed, when both the source
            // and ground nets are known; otherwise Disabled, matching what EditDevice accepts.
            sourceView.CurrentStatus = source != null ? ControlStatus.Defined : sourceNet != null && groundNet != null ? ControlStatus.Undefined : ControlStatus.Disabled;
            if (source != null)
            {
                sourceView.PowerPinDesc = PinsText(source.PowerTerminal);
                sourceView.GroundPinDesc = PinsText(source.GroundTerminal);
                sourceView.VoltageText = StringUtils.DoubleToEngineerString(source.VoltageParameter, 4) + "V";
                sourceView.ResistanceText = StringUtils.DoubleToEngineerString(source.ResistanceParameter, 4) + "Ohm";
                sourceView.MaxCurrentText = StringUtils.DoubleToEngineerString(source.MaxCurrentCriteria, 4) + "A";
                sourceView.MaxPwrPinCurrentText = StringUtils.DoubleToEngineerString(source.MaxPowerPinsCurrentCriteria, 4) + "A";
                sourceView.MaxGndPinCurrentText = StringUtils.DoubleToEngineerString(source.MaxGndPinsCurrentCriteria, 4) + "A";
            }

            ILoadModelView loadView = mainView.LoadView();
            // The first load view always exists: it stays an empty placeholder when there are no
            // loads and takes the first load otherwise; each later load gets a new view.
            loadView.Tag = null;
            loadView.CurrentStatus = loadNet != null && groundNet != null ? ControlStatus.Undefined : ControlStatus.Disabled;
            foreach (PowerGroundLoadCompPinModel load in Loads)
            {
                ILoadModelView view = viewToLoadMap.Count == 0 ? loadView : mainView.AddLoadView();
                viewToLoadMap[view] = load;
                view.Tag = load;
                view.CurrentStatus = ControlStatus.Defined;
                // Resistor loads are shown as passive; only the text fitting the load's kind is
                // filled below, the other left empty.
                view.IsPassive = load is ResisterLoadModel;
                view.PowerPinDesc = PinsText(load.PowerTerminal);
                view.GroundPinDesc = PinsText(load.GroundTerminal);
                view.ResistanceText = load is ResisterLoadModel resistor ? StringUtils.DoubleToEngineerString(resistor.ResistanceParameter, 4) + "Ohm" : "";
                view.CurrentText = load is CurrentLoadModel current ? StringUtils.DoubleToEngineerString(current.LoadCurrentParameter, 4) + "A" : "";
                view.MinVoltageText = StringUtils.DoubleToEngineerString(load.MinVoltageCriteria, 4) + "V";
            }

            foreach (PassiveModel passive in network?.PinModels.OfType<PassiveModel>() ?? Enumerable.Empty<PassiveModel>())
            {
                IComponentView view = mainView.AddComponentView();
                // AddComponentView can return null; that passive then gets no map entry and can't
                // be edited from the view.
                if (view != null)
                {
                    viewToPassiveMap[view] = passive;
                }
            }

            mainView.UpdateConductivity(ConductivityText());
            UpdateViaWallThicknessView();
            UpdateTemplateConfig();
            mainView.AdjustSubviewsLocation();
            // The status is the first setup problem, or the ready message when there is none;
            // simulate is enabled only when there is none.
            string status = ValidateSetup();
            NotifyViewUpdated(status == null, status ?? SimulationConstants.SimulateReadyMessage);
            // Results survive only reloads without a setup change, since SetupChanged clears them
            // before calling Reload.
            if (simulator.SimulateResult.NetworkResults.Count > 0)
            {
                UpdateResultInMainView();
            }
        }

        private static void UpdateNetView(INetNameView view, NetObject net, string explain)
        {
            // Without a net the view shows the explanation in angle brackets, e.g. "<Ground net>",
            // and is Undefined.
            view.NetName = net != null ? net.Name : "<" + explain + ">";
            view.ExplainText = explain;
            view.CurrentStatus = net != null ? ControlStatus.Defined : ControlStatus.Undefined;
        }

        private static string PinsText(TerminalModel terminal)
        {
            // Component designator, a dot, then the terminal's pin designators joined by commas,
            // e.g. "U1.3,4,5"; empty without a terminal or component.
            return terminal?.Component == null ? "" : terminal.Component.Designator + "." + string.Join(",", terminal.Pins.Select(x => x.Designator));
        }

        /// <summary>
        /// The first reason the setup can't be simulated, or null: every network needs a ground net and a source
        /// (a battery, or a regulator feeding it), and some network a load that draws current.
        /// </summary>
        private string ValidateSetup()
        {
            // The checks run in order and the first failure wins: no power net, then no load and
            // no load net, then per network ground and source, then no loads, then all loads at 0
            // A.
            if (Network == null || !Network.PowerNets.Any())
            {
                return SimulationConstants.SimulatePowerMissingMessage;
            }
            List<PowerGroundLoadCompPinModel> loads = simulator.Networks.SelectMany(x => x.PinModels).OfType<PowerGroundLoadCompPinModel>().ToList();
            // With no loads anywhere, a picked load net passes this check, so the user is later
            // told to add a load rather than to pick a net.
            if (loads.Count == 0 && loadNet == null)
            {
                return SimulationConstants.SimulateLoadPowerMissingMessage;
            }
            foreach (NetworkModel network in simulator.Networks)
            {
                if (!network.GroundNets.Any())
                {
                    return SimulationConstants.SimulateGroundMissingMessage;
                }
                // A network also counts as sourced when some voltage regulator's output network is
                // this one.
                if (!network.PinModels.OfType<BatterySourceModel>().Any() && !simulator.VoltageRegulators.Any(x => x.OutNetwork == network))
                {
                    return SimulationConstants.SimulateSourceMissingMessage;
                }
            }
            if (loads.Count == 0)
            {
                return SimulationConstants.SimulateLoadMissingMessage;
            }
            // Fails only when every load is a current load set to 0 A; a single resistor load or
            // nonzero current passes. The list is known to be non-empty here.
            if (loads.All(x => x is CurrentLoadModel && ((CurrentLoadModel)x).LoadCurrentParameter == 0))
            {
                return SimulationConstants.LoadZeroAmpErrorMessage;
            }
            return null;
        }

        private string ConductivityText()
        {
            // Only the first layer's conductivity is shown; with no layer settings the base copper
            // conductivity is shown.
            LayerConductivity first = simulator.Settings.Conductors.ConductivitySettings.FirstOrDefault();
            double conductivity = first != null ? first.Conductivity : SimulationConstants.BasePcbCopperConductivity;
            return "Conductivity: " + StringUtils.DoubleToEngineerString(conductivity, 3) + " S/m";
        }

        /// <summary>
        /// A change of the setup: marked unsaved, results dropped, the view shown again.
        /// </summary>
        private void SetupChanged()
        {
            // Results are cleared before Reload, so Reload finds none and the result views stay
            // hidden.
            simulator.TemplateModified = true;
            ClearResultIfNecessary();
            Reload();
        }

        private NetworkModel EnsureNetwork()
        {
            // Adds an empty network when there is none, so edits on an empty setup have a network
            // to go into.
            if (Network == null)
            {
                simulator.Networks.Add(new NetworkModel());
            }
            return Network;
        }

        /// <summary>
        /// The power nets run along the path from the source net to the load net, with the passives found on it;
        /// with no path between them, they are the two nets.
        /// </summary>
        private void UpdatePowerNets()
        {
            NetworkModel network = EnsureNetwork();
            // Power nets and passives are both rebuilt from scratch; passives edited through
            // HandleEditPassives are replaced by the path finder's, so such edits don't survive a
            // change of net.
            network.ClearPowerNets();
            foreach (PassiveModel passive in network.PinModels.OfType<PassiveModel>().ToList())
            {
                network.PinModels.Remove(passive);
            }
            // With only one of the nets known, or both the same, that net is the single power net;
            // with neither, the network has no power nets.
            if (sourceNet == null || loadNet == null || sourceNet == loadNet)
            {
                foreach (NetObject net in new[] { sourceNet ?? loadNet }.Where(x => x != null))
                {
                    network.AddPowerNet(net);
                }
            }
            else
            {
                // Ground nets are left out of the search, so a path can't run through a ground
                // net.
                var pathFinder = new NetPathFinder(simulator.Nets.Where(x => !network.GroundNets.Contains(x)), simulator.Components);
                List<NetObject> path = pathFinder.GetConnectPath(sourceNet, loadNet).ToList();
                // With no path found, the source and load nets are still both added, in that
                // order.
                foreach (NetObject net in path.Count > 0 ? path : new List<NetObject> { sourceNet, loadNet })
                {
                    network.AddPowerNet(net);
                }
                foreach (PassiveModel passive in pathFinder.RetreivePassivesInfo(sourceNet, loadNet).Values.SelectMany(x => x))
                {
                    network.PinModels.Add(passive);
                }
            }
            // The network is named after the source net, or the load net when there is no source
            // net; null when neither is set.
            network.Name = (sourceNet ?? loadNet)?.Name;
        }

        /// <summary>
        /// Puts the edited model in the place of the one it was copied from, or at the end.
        /// </summary>
        private void ReplacePinModel(CompPinModel old, CompPinModel edited)
        {
            IList<CompPinModel> models = EnsureNetwork().PinModels;
            // A model not found in the list, or a null old model, is appended; e.g. placing a new
            // source adds it at the end.
            int index = old != null ? models.IndexOf(old) : -1;
            if (index >= 0)
            {
                models[index] = edited;
            }
            else
            {
                models.Add(edited);
            }
        }


        /// <summary>
        /// A source on another net than the one picked goes with the old net.
        /// </summary>
        public void HandleSelectSrcPowerNet(INetNameView netNameView)
        {
            NetObject net = EditorDialog.PickNet(simulator, sourceNet, false);
            // A cancelled pick (null) changes nothing.
            if (net == null)
            {
                return;
            }
            // sourceNet is set and the mismatching source removed before UpdatePowerNets, which
            // builds the power nets from the cached nets.
            sourceNet = net;
            BatterySourceModel source = Source;
            if (source != null && source.PowerTerminal?.Net != net)
            {
                Network.PinModels.Remove(source);
            }
            UpdatePowerNets();
            SetupChanged();
        }

        /// <summary>
        /// Loads on another net than the one picked go with the old net.
        /// </summary>
        public void HandleSelectLoadPowerNet(INetNameView netNameView)
        {
            NetObject net = EditorDialog.PickNet(simulator, loadNet, false);
            if (net == null)
            {
                return;
            }
            loadNet = net;
            // ToList copies the matches so they can be removed from PinModels while looping.
            foreach (PowerGroundLoadCompPinModel load in Loads.Where(x => x.PowerTerminal?.Net != net).ToList())
            {
                Network.PinModels.Remove(load);
            }
            UpdatePowerNets();
            SetupChanged();
        }

        /// <summary>
        /// The source and loads return on the ground net; with another one they go.
        /// </summary>
        public void HandleSelectGroundNet(INetNameView netNameView)
        {
            NetObject net = EditorDialog.PickNet(simulator, groundNet, true);
            if (net == null)
            {
                return;
            }
            NetworkModel network = EnsureNetwork();
            // Picking the same ground net again keeps all models; passives are spared here and
            // rebuilt by UpdatePowerNets anyway.
            if (net != groundNet)
            {
                foreach (PowerGroundCompPinModel model in network.PinModels.OfType<PowerGroundCompPinModel>().Where(x => !(x is PassiveModel)).ToList())
                {
                    network.PinModels.Remove(model);
                }
            }
            network.ClearGroundNets();
            network.AddGroundNet(net);
            groundNet = net;
            // UpdatePowerNets runs after the new ground net is set, because its path search leaves
            // out the network's ground nets.
            UpdatePowerNets();
            SetupChanged();
        }

        /// <summary>
        /// Edits whether the passive shown by the view takes part and its resistance.
        /// </summary>
        public void HandleEditPassives(IComponentView componentView)
        {
            PassiveModel passive, edited;
            // Nothing happens for a null view, a view not made by the last Reload, or a cancelled
            // dialog; edited is only assigned once the first two checks pass.
            if (componentView == null || !viewToPassiveMap.TryGetValue(componentView, out passive) || (edited = EditorDialog.Edit(passive, "Edit Passive")) == null)
            {
                return;
            }
            ReplacePinModel(passive, edited);
            SetupChanged();
        }

        /// <summary>
        /// The setup picked in the file dialog (the last, where several are) becomes the panel's.
        /// </summary>
        public void HandleLoadConfig()
        {
            SimulatorManager loaded = LoadSaveUtils.LoadSimulatorManagerFromFile().LastOrDefault();
            if (loaded != null)
            {
                UseLoadedSimulator(loaded);
            }
        }

        /// <summary>
        /// Loads a setup (.pdna file) of the recent list.
        /// </summary>
        internal void HandleLoadConfig(string path)
        {
            SimulatorManager loaded;
            try
            {
                // Any load failure is shown in a message box and leaves the current setup
                // unchanged.
                loaded = new PDNASerializtionService().LoadSimulatorFromFile(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            if (loaded != null)
            {
                // The loaded simulator takes the file's name and path, so the template label and
                // recent list refer to this file.
                loaded.Name = Path.GetFileNameWithoutExtension(path);
                loaded.CurrentTemplateFile = path;
                UseLoadedSimulator(loaded);
            }
        }

        /// <summary>
        /// The loaded simulator is remembered in the project's recent list and handed to the panel, which shows
        /// it for its board through a new controller.
        /// </summary>
        private void UseLoadedSimulator(SimulatorManager loaded)
        {
            RememberTemplate(loaded);
            // The board document is looked up by the loaded board's file name, or by the stored
            // board file name when Board is null.
            IServerDocument document = PDNAServiceProvider.ADService.GetDocumentByPath(loaded.Board?.GetState_FileName() ?? loaded.BoardFileName);
            (mainView.FindForm() as IMainUI)?.SetState_FromServerDocument(document, loaded);
        }

        /// <summary>
        /// Puts the simulator's template file last (newest) in its project's recent list, which keeps the newest
        /// OptionsConstants.MaxRecentConfigCount.
        /// </summary>
        private static void RememberTemplate(SimulatorManager simulator)
        {
            // Without a project or a template file nothing is remembered.
            if (simulator.Project == null || string.IsNullOrEmpty(simulator.CurrentTemplateFile))
            {
                return;
            }
            List<string> recent = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(simulator.Project.DM_ProjectFullPath()).RecentConfigList;
            // Matching ignores case, so one path is kept once. If the maximum were 5, remembering
            // b in a,b,c,d,e gives a,c,d,e,b, and remembering f gives b,c,d,e,f after dropping the
            // oldest.
            recent.RemoveAll(x => string.Equals(x, simulator.CurrentTemplateFile, StringComparison.OrdinalIgnoreCase));
            recent.Add(simulator.CurrentTemplateFile);
            if (recent.Count > OptionsConstants.MaxRecentConfigCount)
            {
                recent.RemoveRange(0, recent.Count - OptionsConstants.MaxRecentConfigCount);
            }
        }

        public void HandleSaveConfig()
        {
            LoadSaveUtils.SaveSimulatorManagerToFile(simulator, false);
        }

        public void HandleSaveAsConfig()
        {
            LoadSaveUtils.SaveSimulatorManagerToFile(simulator, true);
            // Save As also updates the recent list and the template label; plain Save does
            // neither.
            RememberTemplate(simulator);
            UpdateTemplateConfig();
        }

        /// <summary>
        /// Results of a setup that has since changed are dropped, and their views hidden.
        /// </summary>
        private void ClearResultIfNecessary()
        {
            // With no results there is nothing to clear or hide.
            if (simulator.SimulateResult.NetworkResults.Count == 0)
            {
                return;
            }
            simulator.ClearResult();
            mainView.SourceView().MakeResultViewVisible(false);
            // Only load views in the map are hidden; these are the ones the last Reload filled.
            foreach (ILoadModelView view in viewToLoadMap.Keys)
            {
                view.MakeResultViewVisible(false);
            }
        }

        /// <summary>
        /// A setup that can't be simulated says why; otherwise the simulator runs, and a failure is shown.
        /// </summary>
        public void HandleSimulate()
        {
            // The run starts only on a valid setup; a failing check disables simulate through
            // NotifyViewUpdated.
            string status = ValidateSetup();
            if (status != null)
            {
                NotifyViewUpdated(false, status);
                return;
            }
            try
            {
                simulator.Simulate();
            }
            catch (Exception ex)
            {
                // The running flag is reset so IsRunning turns false, and valid stays true so
                // simulate remains enabled for another try.
                simulator.IsRunningSimulation = false;
                NotifyViewUpdated(true, SimulationConstants.RunFailedMessage);
                MessageBox.Show(ex.Message, SimulationConstants.ErrorDialogTitle);
            }
        }

        public void HandleCancelSimulate()
        {
            try
            {
                simulator.CancelSolver();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public bool IsRunning()
        {
            return simulator.IsRunningSimulation;
        }

        private void Simulator_SimulationProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
            // Control.Invoke runs the update on the view's thread and blocks the caller until it
            // is done.
            mainView.Invoke(new MethodInvoker(
                                () =>
                                    {
                                        if (!string.IsNullOrEmpty(e.Message))
                                        {
                                            mainView.StatusText = e.Message;
                                            mainView.StatusTextColor = Color.Green;
                                        }

                                        if (e.Status == ProgressStatus.StartODB)
                                        {
                                            mainView.EnableSimulator = false;
                                        }
                                        else if (e.Status == ProgressStatus.FinishODB)
                                        {
                                            mainView.SetAllowCancel(true);
                                        }
                                        else if (e.Status == ProgressStatus.Cancelled)
                                        {
                                            mainView.EnableSimulator = true;
                                            mainView.StatusText = SimulationConstants.SimulateReadyMessage;
                                        } else if (e.Status == ProgressStatus.EndFailed)
                                        {
                                            mainView.StatusTextColor = Color.Orange;
                                        } else if (e.Status == ProgressStatus.EndSuccessfullly)
                                        {
                                            Commands.ShowResultView();
                                        }

                                        // Whatever the status, the busy indicator follows
                                        // IsRunning and simulate is re-enabled once the run no
                                        // longer runs, including for statuses not handled above.
                                        mainView.BusyIndicatorVisible = IsRunning();
                                        if (!IsRunning())
                                        {
                                            mainView.EnableSimulator = true;
                                        }
                                        
                                    }));
        }

        /// <summary>
        /// The source's currents and each load's voltage beside their views, marked by whether they pass.
        /// </summary>
        private void UpdateResultInMainView()
        {
            // Pin results of all networks are flattened; a result is shown only if its model is
            // the one in the source view's Tag or in the load map, i.e. models the last Reload put
            // in views.
            List<CompPinResult> results = simulator.SimulateResult.NetworkResults.SelectMany(x => x.CompPinModelResults).ToList();
            ISourceModelView sourceView = mainView.SourceView();
            SourceResult source = results.OfType<SourceResult>().FirstOrDefault(x => x.PinModel == sourceView.Tag);
            if (source != null)
            {
                sourceView.ResultCurrentText = StringUtils.DoubleToEngineerString(source.ActualOutputCurrent, 4) + "A";
                sourceView.ResultPwrPinCurrentText = StringUtils.DoubleToEngineerString(source.ActualMaxPinCurrent, 4) + "A";
                // The ground pin current is the largest current among the source's "Out-" pin
                // results, or 0 when there are none; e.g. 1.2 and 0.8 give 1.2A.
                sourceView.ResultGndPinCurrentText = StringUtils.DoubleToEngineerString(source.PinDetailResults.Where(x => x.Terminal == "Out-")
                    .Select(x => x.PinResult.Current).DefaultIfEmpty().Max(), 4) + "A";
                sourceView.IsPassCriteria = source.IsPassCritieria();
                sourceView.MakeResultViewVisible(true);
            }
            foreach (KeyValuePair<ILoadModelView, CompPinModel> pair in viewToLoadMap)
            {
                LoadResult load = results.OfType<LoadResult>().FirstOrDefault(x => x.PinModel == pair.Value);
                if (load != null)
                {
                    pair.Key.ResultVoltageText = StringUtils.DoubleToEngineerString(load.ActualVoltage, 4) + "V";
                    pair.Key.IsPassCriteria = load.IsPassCritieria();
                    pair.Key.MakeResultViewVisible(true);
                }
            }
            // The setup passes only when every network passes; valid stays true so simulate
            // remains enabled.
            bool passed = simulator.SimulateResult.NetworkResults.All(x => x.IsPassCritieria());
            NotifyViewUpdated(true, passed ? SimulationConstants.NoViolationMessage : SimulationConstants.FoundViolationMessage);
        }

        #region event handler

        private void Simulator_ResultLoaded(
            object sender, EventArgs e)
        {
            // Results are drawn on the view's thread through Invoke.
            mainView.Invoke(new MethodInvoker(
                                () =>
                                    {
                                        UpdateResultInMainView();
                                    }));
        }
        #endregion

        #region Models Parameter Adj

        /// <summary>
        /// Edits the view's source, or places one on the source power net.
        /// </summary>
        public void HandleEditSource(ISourceModelView sourceView)
        {
            // A view whose Tag is not a source, such as the empty placeholder, edits a new
            // BatterySourceModel.
            EditDevice(sourceView.Tag as BatterySourceModel, new BatterySourceModel(), sourceNet, SimulationConstants.SimulatePowerMissingMessage, "Edit Source");
        }

        /// <summary>
        /// Edits the view's load, or places a current load on the load power net.
        /// </summary>
        public void HandleEditLoad(ILoadModelView loadView)
        {
            CompPinModel load;
            // An unmapped view, such as the placeholder when there are no loads, leaves load null,
            // so a new current load is edited instead.
            viewToLoadMap.TryGetValue(loadView, out load);
            EditDevice((PowerGroundCompPinModel)load, new CurrentLoadModel(), loadNet, SimulationConstants.SimulateLoadPowerMissingMessage, "Edit Load");
        }

        /// <summary>
        /// Places another load on the load power net.
        /// </summary>
        public void HandleAddLoad()
        {
            EditDevice(null, new CurrentLoadModel(), loadNet, SimulationConstants.SimulateLoadPowerMissingMessage, "Add Load");
        }

        /// <summary>
        /// Edits the device (or places the new one, where there is none) on the net and the ground net; without
        /// either, the view says which is missing.
        /// </summary>
        private void EditDevice(PowerGroundCompPinModel device, PowerGroundCompPinModel newDevice, NetObject net, string netMissingMessage, string caption)
        {
            // The dialog needs both nets, since the device sits between the power net and the
            // ground net.
            if (net == null || groundNet == null)
            {
                NotifyViewUpdated(false, net == null ? netMissingMessage : SimulationConstants.SimulateGroundMissingMessage);
                return;
            }
            PowerGroundCompPinModel edited = EditorDialog.EditPinModel(simulator, device ?? newDevice, net, groundNet, caption);
            // Only a dialog result, not a cancel, is stored: in the place of device, or appended
            // when device is null.
            if (edited != null)
            {
                ReplacePinModel(device, edited);
                SetupChanged();
            }
        }
        #endregion


        /// <summary>
        /// Update the main UI view.
        /// </summary>
        /// <param name="valid">Indicates whether the simulator can be started.</param>
        private void UpdateMainView(bool valid, string status)
        {
            mainView.EnableSimulator = valid;
            // Any view update hides the busy indicator; the progress handler shows it again while
            // a run is going.
            mainView.BusyIndicatorVisible = false;
            mainView.StatusText = status;
            mainView.UpdateView();
        }

        private void NotifyViewUpdated(bool valid, string status)
        {
            UpdateMainView(valid, status);
            // Listeners are told after the main view has taken the state.
            if (MainViewUpdated != null)
            {
                MainViewUpdated(this, new ViewUpdatedEventArgs{Valid = valid, Status = status});
            }
        }

        internal void HandleDeleteSourceView(ISourceModelView sourceModelView)
        {
            var source = sourceModelView.Tag as CompPinModel;
            // Only a model actually removed from the network triggers SetupChanged; a view without
            // a model changes nothing.
            if (source != null && Network.PinModels.Remove(source))
            {
                SetupChanged();
            }
        }

        internal void HandleDeleteLoadView(ILoadModelView loadModelView)
        {
            CompPinModel load;
            if (viewToLoadMap.TryGetValue(loadModelView, out load) && Network.PinModels.Remove(load))
            {
                SetupChanged();
            }
        }

        /// <summary>
        /// Back to an empty setup with the default settings, on no template file.
        /// </summary>
        internal void HandleResetAll()
        {
            simulator.Networks.Clear();
            simulator.VoltageRegulators.Clear();
            // Settings go back to defaults cloned for this simulator.
            simulator.Settings = new SimulationSettings().Clone(simulator);
            simulator.CurrentTemplateFile = null;
            sourceNet = loadNet = groundNet = null;
            ClearResultIfNecessary();
            // Set false last: with no template file the label reads "Recent configs" and shows no
            // star.
            simulator.TemplateModified = false;
            Reload();
        }

        /// <summary>
        /// Edits the conductivity of the layers.
        /// </summary>
        internal void HandleEditConductivity()
        {
            // Only the conductivity text is redrawn; no full Reload follows.
            if (EditConductors("Conductivity"))
            {
                mainView.UpdateConductivity(ConductivityText());
            }
        }

        internal void HandleEditViaWallThickness()
        {
            if (EditConductors("Via"))
            {
                UpdateViaWallThicknessView();
            }
        }

        /// <summary>
        /// Both categories edit the same conductor settings, with the category passed to the dialog
        /// and used in its caption. A cancel (null) changes nothing; a result marks the template
        /// modified and drops results but does not Reload.
        /// </summary>
        private bool EditConductors(string category)
        {
            ConductorsSettings edited = EditorDialog.Edit(simulator.Settings.Conductors, "Edit " + category, category);
            if (edited == null)
            {
                return false;
            }
            simulator.Settings.Conductors = edited;
            simulator.TemplateModified = true;
            ClearResultIfNecessary();
            return true;
        }

        private void UpdateViaWallThicknessView()
        {
            // Invariant culture keeps the decimal separator a dot whatever the locale, e.g. "0.7
            // mil".
            mainView.UpdateViaWallThicknessView("Via wall thickness: " + simulator.Settings.Conductors.ViaWallThickness.ToString(System.Globalization.CultureInfo.InvariantCulture) + " mil");
        }
    }

    /// <summary>
    /// Carries whether simulate may be enabled and the status text shown with it.
    /// </summary>
    class ViewUpdatedEventArgs : EventArgs
    {
        public bool Valid { get; set; }

        public string Status { get; set; }
    }
}
