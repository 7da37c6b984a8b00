// Stand-in for the analyzer engine's DC solver (PDNAnalyzer.SimulationEngine), a field solver of the board's copper.
// This one solves each network as a circuit: its nets are nodes, its ground nets 0 V; sources and
// regulator outputs are voltages behind their resistance, loads draw their current or through their resistance,
// passives and series elements join nets by their resistance. A regulator's output network is solved first, so its
// input draws the output current (plus the quiescent current) or, switched, the output power over its efficiency.
// Each via of the board on a network's net carries an equal share of the current through that net.
using System;
using System.Collections.Generic;
using System.Linq;
using PDNA.DataModel;
using PDNA.DataModel.ResultDataModel;
using PDNAnalyzer.Calculations;
using PDNAnalyzer.Data;
using RT_PCB;

namespace PDNAnalyzer.SimulationEngine
{
    public class DCSolver
    {
        /// <summary>The resistance given to a device or passive whose resistance is 0.</summary>
        private const double MinResistance = 1e-6;

        private readonly SimulatorManager simulator;
        private readonly SimulationResult result = new SimulationResult();
        private readonly Dictionary<VoltageRegulatorModel, double> regulatorOutputCurrents = new Dictionary<VoltageRegulatorModel, double>();
        private readonly Dictionary<string, double> netCurrents = new Dictionary<string, double>();
        private readonly Dictionary<string, double> netVoltages = new Dictionary<string, double>();
        private readonly Dictionary<string, int> counters = new Dictionary<string, int>();

        public DCSolver(SimulatorManager simulator)
        {
            this.simulator = simulator;
        }

        public SimulationResult Solve()
        {
            var solved = new HashSet<NetworkModel>();
            foreach (NetworkModel network in simulator.Networks)
            {
                SolveNetwork(network, solved);
            }
            result.TotalPowerConsumption = result.NetworkResults.Sum(x => x.CompPinModelResults.OfType<LoadResult>()
                .Where(l => !(l.PinModel is VoltageRegulatorModel)).Sum(l => l.ActualVoltage * l.ActualCurrent));
            AddVias();
            return result;
        }

        private void SolveNetwork(NetworkModel network, HashSet<NetworkModel> solved)
        {
            if (!solved.Add(network))
            {
                return;
            }
            foreach (VoltageRegulatorModel vrm in simulator.VoltageRegulators.Where(x => x.InNetwork == network && x.OutNetwork != null))
            {
                SolveNetwork(vrm.OutNetwork, solved);
            }

            List<Branch> branches = Branches(network).ToList();
            var nodes = new List<string>();
            foreach (Branch branch in branches)
            {
                branch.PlusNode = Node(network, branch.Plus, nodes);
                branch.MinusNode = Node(network, branch.Minus, nodes);
            }

            // A switched regulator's input current follows the input voltage, so the solve is repeated from the last one.
            double[] voltages = new double[nodes.Count];
            for (int pass = 0; pass < 5; pass++)
            {
                var analysis = new NodalAnalysis(nodes.Count);
                foreach (Branch branch in branches)
                {
                    branch.Update(this, Voltage(voltages, branch.PlusNode) - Voltage(voltages, branch.MinusNode));
                    analysis.AddConductance(branch.PlusNode, branch.MinusNode, branch.Conductance);
                    analysis.AddCurrent(branch.PlusNode, branch.MinusNode, branch.Sink - branch.Conductance * branch.Voltage);
                }
                voltages = analysis.Solve();
            }

            var networkResult = new NetworkResult(network);
            foreach (Branch branch in branches)
            {
                double drop = Voltage(voltages, branch.PlusNode) - Voltage(voltages, branch.MinusNode);
                double current = branch.Conductance * (drop - branch.Voltage) + branch.Sink;
                AddNetCurrent(branch.Plus, branch.Minus, Math.Abs(current));
                CompPinResult deviceResult = Result(branch, drop, Math.Abs(current), voltages);
                if (deviceResult != null)
                {
                    networkResult.CompPinModelResults.Add(deviceResult);
                }
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                netVoltages[nodes[i]] = voltages[i];
            }
            networkResult.PowerConsumption = networkResult.CompPinModelResults.OfType<LoadResult>().Sum(x => x.ActualVoltage * x.ActualCurrent);
            result.NetworkResults.Add(networkResult);
        }

        private IEnumerable<Branch> Branches(NetworkModel network)
        {
            foreach (CompPinModel model in network.PinModels)
            {
                switch (model)
                {
                    case BatterySourceModel battery:
                        yield return new Branch(model, battery.PowerTerminal, battery.GroundTerminal) { Conductance = Conductance(battery.ResistanceParameter), Voltage = battery.VoltageParameter };
                        break;
                    case CurrentLoadModel load:
                        yield return new Branch(model, load.PowerTerminal, load.GroundTerminal) { Sink = load.LoadCurrentParameter };
                        break;
                    case ResisterLoadModel load:
                        yield return new Branch(model, load.PowerTerminal, load.GroundTerminal) { Conductance = Conductance(load.ResistanceParameter) };
                        break;
                    case PassiveModel passive when passive.Enable:
                        yield return new Branch(model, passive.PowerTerminal, passive.GroundTerminal) { Conductance = Conductance(passive.Resistance) };
                        break;
                    case SeriesElementModel series:
                        yield return new Branch(model, series.InTerminal, series.OutTerminal) { Conductance = Conductance(series.ResistanceParameter) };
                        break;
                }
            }
            foreach (VoltageRegulatorModel vrm in simulator.VoltageRegulators)
            {
                var linear = vrm as LinearVRMModel;
                var switched = vrm as SwitchedModeVRMModelBase;
                if (vrm.OutNetwork == network)
                {
                    yield return new Branch(vrm, linear?.OutTerminal ?? switched.OutPlusTerminal, linear?.RefTerminal ?? switched.OutMinusTerminal)
                        { Conductance = Conductance(vrm.ResistanceParameter), Voltage = vrm.VoltageParameter, Output = true };
                }
                if (vrm.InNetwork == network)
                {
                    yield return new Branch(vrm, linear?.InTerminal ?? switched.InPlusTerminal, linear?.RefTerminal ?? switched.InMinusTerminal);
                }
            }
        }

        private static double Conductance(double resistance)
        {
            return 1 / Math.Max(resistance, MinResistance);
        }

        private static double Voltage(double[] voltages, int node)
        {
            return node >= 0 ? voltages[node] : 0;
        }

        /// <summary>The node of the terminal's net; -1 for a ground net of the network or a terminal with no net.</summary>
        private static int Node(NetworkModel network, TerminalModel terminal, List<string> nodes)
        {
            NetObject net = terminal?.Net;
            if (net == null || network.GroundNets.Contains(net))
            {
                return -1;
            }
            int index = nodes.IndexOf(net.Name);
            if (index < 0)
            {
                nodes.Add(net.Name);
                index = nodes.Count - 1;
            }
            return index;
        }

        /// <summary>What a regulator's input draws at the given input voltage.</summary>
        private double InputCurrent(VoltageRegulatorModel vrm, double inputVoltage)
        {
            regulatorOutputCurrents.TryGetValue(vrm, out double output);
            if (vrm is LinearVRMModel linear)
            {
                return output + linear.QuiescentCurrentParameter;
            }
            var switched = (SwitchedModeVRMModelBase)vrm;
            double efficiency = switched.EnableEfficiency && switched.EfficiencyParameter > 0 ? switched.EfficiencyParameter / 100 : 1;
            double voltage = inputVoltage > 0 ? inputVoltage : vrm.VoltageParameter;
            return vrm.VoltageParameter * output / efficiency / voltage + switched.FixedCurrentParameter;
        }

        private void AddNetCurrent(TerminalModel plus, TerminalModel minus, double current)
        {
            foreach (NetObject net in new[] { plus?.Net, minus?.Net }.Where(x => x != null))
            {
                netCurrents.TryGetValue(net.Name, out double sum);
                netCurrents[net.Name] = sum + current / 2;
            }
        }

        private CompPinResult Result(Branch branch, double drop, double current, double[] voltages)
        {
            CompPinResult deviceResult;
            switch (branch.Model)
            {
                case BatterySourceModel battery:
                    deviceResult = Source(new SourceResult { ModelType = "Battery" }, battery.VoltageParameter, battery.MaxCurrentCriteria,
                        battery.MaxPowerPinsCurrentCriteria, battery.MaxGndPinsCurrentCriteria, drop, current);
                    break;
                case VoltageRegulatorModel vrm when branch.Output:
                    regulatorOutputCurrents[vrm] = current;
                    var linear = vrm as LinearVRMModel;
                    deviceResult = Source(linear != null ? new LinearVRMSourceResult { MaxPowerDissipationCriteria = linear.MaxPowerDissipationCriteria } : new SourceResult(),
                        vrm.VoltageParameter, vrm.MaxCurrentCriteria, vrm.MaxPowerPinsCurrentCriteria, vrm.MaxGndPinsCurrentCriteria, drop, current);
                    deviceResult.ModelType = linear != null ? "Linear VRM" : "Switched Mode VRM";
                    break;
                case VoltageRegulatorModel vrm:
                    deviceResult = Load(new LoadResult { ModelType = "VRM Input" }, null, drop, current);
                    if (vrm is LinearVRMModel inputOfLinear && regulatorOutputCurrents.TryGetValue(vrm, out double output))
                    {
                        // The linear regulator burns the input-to-output difference of the current it passes.
                        var outputResult = result.NetworkResults.SelectMany(x => x.CompPinModelResults).OfType<LinearVRMSourceResult>().FirstOrDefault(x => x.PinModel == vrm);
                        if (outputResult != null)
                        {
                            outputResult.ActualPowerDissipation = (drop - outputResult.ActualOutputVoltage) * output + drop * inputOfLinear.QuiescentCurrentParameter;
                        }
                    }
                    break;
                case CurrentLoadModel load:
                    deviceResult = Load(new CurrentLoadResult { ModelType = "Current Load", Value = load.LoadCurrentParameter }, load, drop, current);
                    break;
                case ResisterLoadModel load:
                    deviceResult = Load(new ResistorLoadResult { ModelType = "Resistor Load", Value = load.ResistanceParameter }, load, drop, current);
                    break;
                case SeriesElementModel _:
                    deviceResult = new SeriesElementResult { ModelType = "Series Element", ActualCurrent = current, ActualVoltage = drop };
                    break;
                default:
                    deviceResult = null;
                    break;
            }

            if (deviceResult != null)
            {
                string prefix = deviceResult is SourceResult ? "S" : deviceResult is LoadResult ? "L" : "SE";
                counters.TryGetValue(prefix, out int count);
                counters[prefix] = ++count;
                deviceResult.ID = prefix + count;
                deviceResult.PinModel = branch.Model;
            }
            AddPins(deviceResult, branch, branch.Plus, branch.PlusNode, true, current, voltages);
            AddPins(deviceResult, branch, branch.Minus, branch.MinusNode, false, current, voltages);
            if (deviceResult is SourceResult source)
            {
                source.ActualMaxPinCurrent = source.PinDetailResults.Where(x => x.Terminal == "Out+").Select(x => x.PinResult.Current).DefaultIfEmpty().Max();
            }
            if (deviceResult is LoadResult loadResult)
            {
                loadResult.MinPwrPin = PinName(loadResult, "In+");
                loadResult.MaxGndPin = PinName(loadResult, "In-");
                loadResult.ActualMinPowerPinVoltage = Voltage(voltages, branch.PlusNode);
                loadResult.ActualMaxGroundPinVoltage = Voltage(voltages, branch.MinusNode);
            }
            return deviceResult;
        }

        private static SourceResult Source(SourceResult source, double setting, double maxCurrent, double maxPowerPinCurrent, double maxGroundPinCurrent, double drop, double current)
        {
            source.OutputVoltageSettings = setting;
            source.MaxCurrentCriteria = maxCurrent;
            source.MaxPinCurrentCriteria = maxPowerPinCurrent;
            source.ActualOutputVoltage = drop;
            source.ActualOutputCurrent = current;
            source.MaxGroundPinCurrentCriteria = maxGroundPinCurrent;
            return source;
        }

        private static LoadResult Load(LoadResult load, PowerGroundLoadCompPinModel model, double drop, double current)
        {
            load.MinVoltageCriteria = model?.MinVoltageCriteria ?? 0;
            load.MaxVoltageCriteria = model?.MaxVoltageCriteria ?? 0;
            load.ActualVoltage = drop;
            load.ActualCurrent = current;
            return load;
        }

        private static string PinName(CompPinResult deviceResult, string terminal)
        {
            PinObject pin = deviceResult.PinDetailResults.FirstOrDefault(x => x.Terminal == terminal)?.PinResult.Pin;
            return pin != null ? pin.Component.Designator + "-" + pin.Designator : "";
        }

        /// <summary>The terminal's current is shared equally by its pins; a source's pins are named Out, a device's In.</summary>
        private void AddPins(CompPinResult deviceResult, Branch branch, TerminalModel terminal, int node, bool plus, double current, double[] voltages)
        {
            List<PinObject> pins = terminal?.Pins ?? new List<PinObject>();
            foreach (PinObject pin in pins)
            {
                var pinResult = new PinObjectResult { Pin = pin, Voltage = Voltage(voltages, node), Current = current / pins.Count };
                result.PinsResult.Add(pinResult);
                if (deviceResult == null)
                {
                    continue;
                }
                string name = (deviceResult is SourceResult ? "Out" : "In") + (plus ? "+" : "-");
                PinDetailResult detail = deviceResult is SourceResult source
                    ? new SourcePinDetailResult { MaxPinCurrentCriteria = plus ? source.MaxPinCurrentCriteria : source.MaxGroundPinCurrentCriteria }
                    : new PinDetailResult();
                detail.CompPinResult = deviceResult;
                detail.Terminal = name;
                detail.PinResult = pinResult;
                deviceResult.PinDetailResults.Add(detail);
            }
        }

        /// <summary>The board's vias on the networks' nets, each carrying its share of its net's current.</summary>
        private void AddVias()
        {
            IPCB_Board board = simulator.Board;
            IPCB_BoardIterator iterator = board?.BoardIterator_Create();
            if (iterator == null)
            {
                return;
            }
            iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eViaObject));
            var vias = new List<IPCB_Via>();
            var viasPerNet = new Dictionary<string, int>();
            for (IPCB_Primitive primitive = iterator.FirstPCBObject(); primitive != null; primitive = iterator.NextPCBObject())
            {
                if (primitive is IPCB_Via via && via.GetState_Net() != null && netCurrents.ContainsKey(via.GetState_Net().GetState_Name()))
                {
                    vias.Add(via);
                    viasPerNet.TryGetValue(via.GetState_Net().GetState_Name(), out int count);
                    viasPerNet[via.GetState_Net().GetState_Name()] = count + 1;
                }
            }
            board.BoardIterator_Destroy(ref iterator);

            double wallThickness = EDP.Utils.MilsToCoord(simulator.Settings.Conductors.ViaWallThickness);
            int xOrigin = board.GetState_XOrigin(), yOrigin = board.GetState_YOrigin();
            foreach (IPCB_Via via in vias)
            {
                string net = via.GetState_Net().GetState_Name();
                double current = netCurrents[net] / viasPerNet[net];
                double wallArea = Math.PI * Meters(via.GetState_HoleSize()) * Meters(wallThickness);
                netVoltages.TryGetValue(net, out double voltage);
                result.CsvViasResult.ViasResult.Add(new CsvViaResultItem
                {
                    Net = net,
                    LocationX = EDP.Utils.CoordToMils(via.GetState_XLocation() - xOrigin),
                    LocationY = EDP.Utils.CoordToMils(via.GetState_YLocation() - yOrigin),
                    StartLayer = via.GetState_StartLayer()?.GetState_LayerName(),
                    EndLayer = via.GetState_StopLayer()?.GetState_LayerName(),
                    StartLayerVoltage = voltage,
                    EndLayerVoltage = voltage,
                    Current = current,
                    MaxCurrentDensity = wallArea > 0 ? current / wallArea : 0,
                    MaxCurrentDensityCriteria = simulator.Settings.Conductors.ViaMaxCurrentDensity,
                    ViaSize = via.GetState_HoleSize()
                });
            }
        }

        private static double Meters(double coord)
        {
            return EDP.Utils.CoordToMils((int)coord) * 25.4e-6;
        }

        /// <summary>A device between two terminals: a conductance, a voltage behind it and a current it sinks.</summary>
        private class Branch
        {
            public Branch(CompPinModel model, TerminalModel plus, TerminalModel minus)
            {
                Model = model;
                Plus = plus;
                Minus = minus;
            }

            public CompPinModel Model { get; }

            public TerminalModel Plus { get; }

            public TerminalModel Minus { get; }

            public int PlusNode { get; set; }

            public int MinusNode { get; set; }

            public double Conductance { get; set; }

            public double Voltage { get; set; }

            public double Sink { get; set; }

            /// <summary>A regulator's output rather than its input.</summary>
            public bool Output { get; set; }

            /// <summary>A regulator's input draws what its output, solved before, needs at this input voltage.</summary>
            public void Update(DCSolver solver, double drop)
            {
                if (Model is VoltageRegulatorModel vrm && !Output)
                {
                    Sink = solver.InputCurrent(vrm, drop);
                }
            }
        }
    }
}
