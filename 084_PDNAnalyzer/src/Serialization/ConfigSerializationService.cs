/*
 * Builds a SimulatorManager, or extends one, from a SimulateTemplate file. The template's net
 * names, component strings and electrical parameters are matched against the board's nets and
 * components and turned into a NetworkModel that holds power nets, a ground net and pin models.
 * LoadFromFile creates a new simulator around the board and imports into it. ImportConfigFile adds
 * one more network to an existing simulator, and both use the same import routine. That routine
 * first rejects a template made for a different board file, then fills the network's nets, then
 * adds source, load and passive models, and last copies conductor settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PCB;
using PDNA.DataModel;
using PDNAnalyzer.Data;
using PDNAnalyzer.Source_Code;

namespace PDNAnalyzer.Serialization
{
    /// <summary>
    /// Holds no fields, so each call works only on the simulator, board and file it is given.
    /// </summary>
    internal class ConfigSerializationService : IConfigSerializationService
    {
        /// <summary>
        /// Returns null when the template load gives null. A template made for another board throws
        /// instead of returning null.
        /// </summary>
        public SimulatorManager LoadFromFile(string fileName, IPCB_Board board)
        {
            return LoadFromFileV0(fileName, board);
        }

        /// <summary>
        /// Adds a new network to the given simulator. Returns false only when the template load
        /// gives null, and throws when the template names a different board file.
        /// </summary>
        public bool ImportConfigFile(SimulatorManager simulator, string fileName)
        {
            return ImportConfigFileV0(simulator, fileName);
        }

        /// <summary>
        /// Finds the board component for a template component string. A plain string is the
        /// designator. A string containing '|' that splits into exactly four parts gives the unique
        /// ID from part 0 and the designator from part 3; parts 1 and 2 are not read. For example
        /// "ID7|a|b|R12" looks for designator R12 and, if several components share it, prefers the
        /// one whose unique ID is ID7. A '|' at position zero is not taken as a separator, and any
        /// other part count leaves the whole string as the designator.
        /// </summary>
        private ComponentObject GetComponentObjectFromTemlateString(IEnumerable<ComponentObject> components, string templateString)
        {
            string designator = templateString;
            string uniqueId = "";
            if (templateString.IndexOf('|') > 0)
            {
                string[] parts = templateString.Split('|');
                if (parts.Count() == 4)
                {
                    uniqueId = parts[0];
                    designator = parts[3];
                }
            }

            // The query is deferred, so each Count and ElementAt below runs the filter over the
            // components again.
            IEnumerable<ComponentObject> matches = components.Where(x => x.Designator == designator);
            if (matches == null || matches.Count() == 0)
            {
                return null;
            }

            if (matches.Count() == 1)
            {
                return matches.ElementAt(0);
            }

            // Several components share the designator: the unique ID chooses among them, and the
            // first match is returned when none carries that ID.
            foreach (ComponentObject component in matches)
            {
                if (component.UniqueID == uniqueId)
                {
                    return component;
                }
            }

            return matches.ElementAt(0);
        }

        /// <summary>
        /// Builds a source or load model for one pair of power and ground components. Returns null
        /// unless both component strings resolve and both nets are given. The power and ground nets
        /// come from the caller, not from the template.
        /// </summary>
        private CompPinModel CreatePinModel(IEnumerable<ComponentObject> components, IEnumerable<NetObject> nets, PinModelTemplate template, bool isSource, NetObject powerNet, NetObject groundNet)
        {
            ComponentObject powerComponent = GetComponentObjectFromTemlateString(components, template.PowerComponent);
            ComponentObject groundComponent = GetComponentObjectFromTemlateString(components, template.GroundComponent);
            if (powerComponent != null && groundComponent != null && powerNet != null && groundNet != null)
            {
                PowerGroundCompPinModel pinModel = null;
                // A source becomes a battery model built from the template's source properties. A
                // load becomes a current load when UseCurrent is set and a resistor load
                // otherwise; both load kinds get MaxVoltageCriteria set to 0.
                if (isSource)
                {
                    pinModel = new BatterySourceModel
                    {
                        VoltageParameter = template.SourceProperties.MinDCVoltage,
                        ResistanceParameter = template.SourceProperties.MaxResistance,
                        MaxCurrentCriteria = template.SourceProperties.MaxDCCurrent,
                        MaxPowerPinsCurrentCriteria = template.SourceProperties.MaxPinCurrent,
                        MaxGndPinsCurrentCriteria = template.SourceProperties.MaxGndPinCurrent
                    };
                }
                else if (template.LoadProperties.UseCurrent)
                {
                    pinModel = new CurrentLoadModel
                    {
                        LoadCurrentParameter = template.LoadProperties.MaxDCCurrent,
                        MinVoltageCriteria = template.LoadProperties.MinDCVoltage,
                        MaxVoltageCriteria = 0d
                    };
                }
                else
                {
                    pinModel = new ResisterLoadModel
                    {
                        ResistanceParameter = template.LoadProperties.MinResistance,
                        MinVoltageCriteria = template.LoadProperties.MinDCVoltage,
                        MaxVoltageCriteria = 0d
                    };
                }

                // Terminals are attached after the concrete type is chosen, using the template's
                // pin lists. The power and ground components may be different parts.
                pinModel.PowerTerminal = TerminalModelUtils.CreateTerminalModel(powerNet, powerComponent, template.PowerPins);
                pinModel.GroundTerminal = TerminalModelUtils.CreateTerminalModel(groundNet, groundComponent, template.GroundPins);
                return pinModel;
            }

            return null;
        }

        /// <summary>
        /// Builds a passive element whose two terminals are both on the component named by the
        /// power component string. Returns null if that component or either named net is not found.
        /// </summary>
        private PassiveModel CreatePassiveModelFromTemplate(IEnumerable<ComponentObject> components, IEnumerable<NetObject> nets, PassiveModelTemplate template)
        {
            ComponentObject component = GetComponentObjectFromTemlateString(components, template.PinModel.PowerComponent);
            // Nets are matched by exact name, and the first match wins.
            NetObject powerNet = nets.FirstOrDefault(x => x.Name == template.PinModel.PowerNet);
            NetObject groundNet = nets.FirstOrDefault(x => x.Name == template.PinModel.GroundNet);
            if (component != null && powerNet != null && groundNet != null)
            {
                PassiveModel passive = new PassiveModel();
                passive.PowerTerminal = TerminalModelUtils.CreateTerminalModel(powerNet, component, template.PinModel.PowerPins);
                passive.GroundTerminal = TerminalModelUtils.CreateTerminalModel(groundNet, component, template.PinModel.GroundPins);
                passive.Enable = template.Enable;
                passive.Resistance = template.Resistance;
                return passive;
            }

            return null;
        }

        /// <summary>
        /// Imports one template into the simulator as a new network. The network is added to the
        /// simulator before it is filled. Nets or components that cannot be resolved are skipped
        /// rather than treated as errors.
        /// </summary>
        private bool ImportConfigFileV0(SimulatorManager simulator, string fileName)
        {
            SimulateTemplate template = SimulateTemplate.LoadFromFile(fileName);
            IPCB_Board board = simulator.Board;
            if (template == null)
            {
                return false;
            }

            // Only file names are compared, ignoring case, so a template for dir1/Board.PcbDoc
            // applies to a board at dir2/board.pcbdoc.
            if (!string.Equals(Path.GetFileName(template.BoardFile), Path.GetFileName(board.GetState_FileName()), StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception(string.Format("The template is used for {0}, can't not apply to {1}", Path.GetFileName(template.BoardFile), Path.GetFileName(board.GetState_FileName())));
            }

            // Each import adds its own network, so importing the same file twice gives two
            // networks.
            NetworkModel network = new NetworkModel();
            simulator.Networks.Add(network);
            NetObject sourceNet = simulator.GetNetObject(template.SourcePowerNet);
            NetObject loadNet = simulator.GetNetObject(template.LoadPowerNet);
            NetObject groundNet = simulator.GetNetObject(template.GroundNet);
            // A net the simulator cannot resolve is left out, and the import still succeeds.
            if (groundNet != null)
            {
                network.AddGroundNet(groundNet);
            }

            // The network takes the source net's name. With no source net the name is not set
            // here.
            if (sourceNet != null)
            {
                network.AddPowerNet(sourceNet);
                network.Name = sourceNet.Name;
            }

            // When the source and load nets both exist and differ, the power nets are replaced by
            // the nets GetConnectPath returns between them. The search skips the ground net and
            // any template IgnoreNets, so the path cannot run through ground.
            if (sourceNet != null && loadNet != null && loadNet != sourceNet)
            {
                network.ClearPowerNets();
                List<string> ignoreNetNames = new List<string>();
                ignoreNetNames.Add(template.GroundNet);
                if (template.IgnoreNets != null)
                {
                    ignoreNetNames.AddRange(template.IgnoreNets);
                }

                NetPathFinder pathFinder = new NetPathFinder(simulator.Nets.Where(x => !ignoreNetNames.Contains(x.Name)), simulator.Components);
                foreach (NetObject net in pathFinder.GetConnectPath(sourceNet, loadNet))
                {
                    network.AddPowerNet(net);
                }

                // Passives along the path are found automatically only when the template lists no
                // passive groups; otherwise the groups further down supply them.
                if (template.PassiveGroups == null)
                {
                    foreach (IList<PassiveModel> passives in pathFinder.RetreivePassivesInfo(sourceNet, loadNet).Values)
                    {
                        foreach (PassiveModel passive in passives)
                        {
                            network.PinModels.Add(passive);
                        }
                    }
                }
            }

            // The source attaches to the source net and each load to the load net, both against
            // the ground net. A model whose component or net is unresolved is dropped without an
            // error.
            CompPinModel sourceModel = CreatePinModel(simulator.Components, simulator.Nets, template.SourceModel, true, sourceNet, groundNet);
            if (sourceModel != null)
            {
                network.PinModels.Add(sourceModel);
            }

            foreach (PinModelTemplate loadTemplate in template.LoadModels)
            {
                CompPinModel loadModel = CreatePinModel(simulator.Components, simulator.Nets, loadTemplate, false, loadNet, groundNet);
                if (loadModel != null)
                {
                    network.PinModels.Add(loadModel);
                }
            }

            // Conductor settings replace the simulator's values only when present. A via wall
            // thickness of zero or below keeps the existing value.
            if (template.ConductivitySettings != null)
            {
                simulator.Settings.Conductors.ConductivitySettings = template.ConductivitySettings;
            }

            if (template.ViaWallThickness > 0d)
            {
                simulator.Settings.Conductors.ViaWallThickness = template.ViaWallThickness;
            }

            // Explicit passive groups are flattened into the network's pin models. Empty groups
            // add nothing.
            if (template.PassiveGroups != null)
            {
                foreach (IList<PassiveModelTemplate> group in template.PassiveGroups)
                {
                    if (group.Count > 0)
                    {
                        foreach (PassiveModelTemplate passiveTemplate in group)
                        {
                            simulator.GetNetObject(passiveTemplate.PinModel.PowerNet);
                            simulator.GetNetObject(passiveTemplate.PinModel.GroundNet);
                            PassiveModel passiveModel = CreatePassiveModelFromTemplate(simulator.Components, simulator.Nets, passiveTemplate);
                            if (passiveModel != null)
                            {
                                network.PinModels.Add(passiveModel);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Wraps the board in a new simulator and imports into it. A simulator with a blank name is
        /// named after the file without its extension, so "core.xml" gives "core".
        /// </summary>
        private SimulatorManager LoadFromFileV0(string fileName, IPCB_Board board)
        {
            SimulatorManager simulator = new SimulatorManager(board);
            if (ImportConfigFileV0(simulator, fileName))
            {
                if (string.IsNullOrWhiteSpace(simulator.Name))
                {
                    simulator.Name = Path.GetFileNameWithoutExtension(fileName);
                }

                return simulator;
            }

            return null;
        }
    }
}
