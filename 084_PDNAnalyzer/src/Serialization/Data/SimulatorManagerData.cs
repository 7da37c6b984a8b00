/*
 * Top-level data contract for a saved simulation. FromObject records file version 1, the name, the
 * board file name, the networks, a settings clone and the voltage regulators. ToObject rebuilds a
 * SimulatorManager on a given board. Networks are rebuilt first because each regulator then looks
 * up its in and out networks by name among them.
 */
using PDNA.DataModel;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Source_Code;
using System;
using System.Linq;
using System.Runtime.Serialization;
using PCB;

namespace PDNAnalyzer.Serialization.Data
{
	[DataContract(Name = "SimulatorManager")]
	class SimulatorManagerData
	{
		[DataMember]
		public int FileVersion { get; set; }
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public String BoardFileName { get; set; }
		[DataMember]
		public NetworkModelData[] Networks { get; set; }
		[DataMember]
		public NetObjectData[] Nets { get; set; }
		[DataMember]
		public ComponentObjectData[] Components { get; set; }
		[DataMember]
		public VRMModelData[] VoltageRegulators { get; set; }
		[DataMember]
		public SimulationSettings Settings { get; set; }


		/// <summary>
		/// Picks the contract class from DeviceType and casts the model to the matching type. A
		/// model whose class does not match its DeviceType fails the cast, and any other device
		/// type throws.
		/// </summary>
		internal static VRMModelData CreateVRMModelData(VoltageRegulatorModel vrmModel)
		{
			switch (vrmModel.DeviceType)
			{
				case DeviceType.Linear:
					return new LinearVRMModelData((LinearVRMModel)vrmModel);
				case DeviceType.SwitchedMode:
					return new SwitchedModeVRMModelData((SwitchedModeVRMModel)vrmModel);
				case DeviceType.SwitchedModeSense:
					return new SwitchedModeSenseVRMModelData((SwitchedModeSenseVRMModel)vrmModel);
				default:
					throw new Exception("Not supported vrm type");
			}
		}

		internal static SimulatorManagerData FromObject(SimulatorManager simulator)
		{
			return new SimulatorManagerData
			{
				FileVersion = 1,
				Name = simulator.Name,
				BoardFileName = simulator.BoardFileName,
				Networks = simulator.Networks.Select(x => NetworkModelData.FromObject(x)).ToArray(),
				Settings = simulator.Settings.Clone(simulator),
				VoltageRegulators = simulator.VoltageRegulators.Select(x => CreateVRMModelData(x)).ToArray(),
			};

		}

		internal SimulatorManager ToObject(IPCB_Board board)
		{
			var simulator = new SimulatorManager(board);
			simulator.Name = Name;
			// One update service, built from the new simulator's board nets and components, is
			// shared by every network and regulator conversion.
			var updateService = new PdnaObjectUpdateService(simulator.BoardInfo.Nets, simulator.BoardInfo.Components);
			foreach (var network in Networks.Select(x => x.ToObject(updateService)))
			{
				simulator.Networks.Add(network);
			}

			foreach (var vrmData in VoltageRegulators)
			{
				// The as cast gives null for a result that is not a VoltageRegulatorModel, and the
				// next line would then throw.
				var vrm = vrmData.ToObject(updateService) as VoltageRegulatorModel;
				// Takes the first network whose name matches, or null if none matches.
				vrm.InNetwork = simulator.Networks.FirstOrDefault(x => x.Name == vrmData.InNetwork);
				vrm.OutNetwork = simulator.Networks.FirstOrDefault(x => x.Name == vrmData.OutNetwork);
				
				// A regulator is kept if it found at least one of its networks. A regulator that
				// found neither is dropped silently.
				if (vrm.InNetwork != null || vrm.OutNetwork != null)
				{
					simulator.VoltageRegulators.Add(vrm);
				}
			}

			// When the file has no settings, the simulator keeps its own default settings.
			if(this.Settings != null)
			{
				simulator.Settings = this.Settings.Clone(simulator);
			}

			return simulator;
		}

	}
}
