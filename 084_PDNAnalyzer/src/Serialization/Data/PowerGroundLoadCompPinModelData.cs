/*
 * Data contracts for load pin models that carry minimum and maximum voltage limits. The
 * resistor-load contract copies its resistance and both limits in each direction, and leaves the
 * terminals to the inherited helpers.
 */
using PDNA.DataModel;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Serialization.Data
{
	[DataContract]
	abstract class PowerGroundLoadCompPinModelData : PowerGroundCompPinModelData
	{
		[DataMember]
		public double MinVoltageCriteria { get; set; }
		[DataMember]
		public double MaxVoltageCriteria { get; set; }
	}

	[DataContract]
	class ResisterLoadModelData : PowerGroundLoadCompPinModelData
	{
		[DataMember]
		public double ResistanceParameter { get; set; }

		/// <summary>
		/// This static method hides the base FromObject with new, so the class named at the call
		/// decides which version runs.
		/// </summary>
		internal static new CompPinModelData FromObject(ResisterLoadModel model)
		{
			var data = new ResisterLoadModelData
			{
				ResistanceParameter = model.ResistanceParameter,
				MinVoltageCriteria = model.MinVoltageCriteria,
				MaxVoltageCriteria = model.MaxVoltageCriteria
			};

			// Runs after the own fields are set and fills the inherited power and ground terminal
			// data from the same model.
			data.ToPowerGroundTerminalData(model);

			return data;
		}

		public override CompPinModel ToObject(IPdnaObjectUpdateService service)
		{
			var model = new ResisterLoadModel
			{
				ResistanceParameter = ResistanceParameter,
				MinVoltageCriteria = MinVoltageCriteria,
				MaxVoltageCriteria = MaxVoltageCriteria
			};

			// The inherited helper sets the terminals on the new model through the update service.
			UpdateModelTerminal(model, service);

			return model;
		}
	}
}
