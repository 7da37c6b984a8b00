/*
 * Serializable form of one power network: its name, power nets, ground nets and a mixed array of
 * pin models. FromObject converts every net and pin model into data contracts, picking the
 * contract class for each pin model in CreatePinModelData. ToObject adds power nets, then ground
 * nets, then pin models, resolving each through the update service. PinModels is typed as the
 * abstract CompPinModelData, so each concrete contract must also be listed as a known type on that
 * base.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract(Name = "NetworkModel")]
    internal class NetworkModelData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public NetObjectData[] PowerNets { get; set; }

        [DataMember]
        public NetObjectData[] GroundNets { get; set; }

        [DataMember]
        public CompPinModelData[] PinModels { get; set; }

        internal static NetworkModelData FromObject(NetworkModel network)
        {
            return new NetworkModelData
            {
                Name = network.Name,
                PowerNets = network.PowerNets.Select(x => NetObjectData.FromObject(x)).ToArray(),
                GroundNets = network.GroundNets.Select(x => NetObjectData.FromObject(x)).ToArray(),
                PinModels = network.PinModels.Select(x => CreatePinModelData(x)).ToArray()
            };
        }

        /// <summary>
        /// Dispatches on DeviceType, not the runtime type.
        /// </summary>
        private static CompPinModelData CreatePinModelData(CompPinModel pinModel)
        {
            // Each cast assumes the DeviceType matches the runtime class; if it does not, the cast
            // throws InvalidCastException. A DeviceType with no case throws, so a new pin model
            // kind needs both a case here and a KnownType entry.
            switch (pinModel.DeviceType)
            {
                case DeviceType.BatterySource:
                    return BatterySourceModelData.FromObject((BatterySourceModel)pinModel);
                case DeviceType.CurrentLoad:
                    return CurrentLoadModelData.FromObject((CurrentLoadModel)pinModel);
                case DeviceType.ResisterLoad:
                    return ResisterLoadModelData.FromObject((ResisterLoadModel)pinModel);
                case DeviceType.SeriesElement:
                    return new SeriesElementModelData((SeriesElementModel)pinModel);
                case DeviceType.Passive:
                    return PassiveModelData.FromObject((PassiveModel)pinModel);
                case DeviceType.Linear:
                case DeviceType.SwitchedMode:
                case DeviceType.SwitchedModeSense:
                    return SimulatorManagerData.CreateVRMModelData((VoltageRegulatorModel)pinModel);
                default:
                    throw new Exception("Not supported pin model type");
            }
        }

        /// <summary>
        /// The three arrays are enumerated without null checks, so serialized data must contain
        /// PowerNets, GroundNets and PinModels, even if empty.
        /// </summary>
        internal NetworkModel ToObject(IPdnaObjectUpdateService updateService)
        {
            NetworkModel network = new NetworkModel { Name = Name };
            foreach (NetObjectData powerNet in PowerNets)
            {
                network.AddPowerNet(powerNet.ToObject(updateService));
            }

            foreach (NetObjectData groundNet in GroundNets)
            {
                network.AddGroundNet(groundNet.ToObject(updateService));
            }

            foreach (CompPinModelData pinModel in PinModels)
            {
                network.PinModels.Add(pinModel.ToObject(updateService));
            }

            return network;
        }
    }
}
