/*
 * Data contract for a series element model. The constructor copies voltage, resistance, maximum
 * current and the in and out terminals from a live model. ToObject builds a new model from these
 * values and rebuilds each terminal through the update service.
 */
using PDNA.DataModel;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Serialization.Data
{
	[DataContract]
	class SeriesElementModelData : CompPinModelData
	{

		[DataMember]
		public double VoltageParameter { get; set; }
		[DataMember]
		public double ResistanceParameter { get; set; }
		[DataMember]
		public double MaxCurrentCriteria { get; set; }
		[DataMember]
		public TerminalModelData InTerminal { get; set; }
		[DataMember]
		public TerminalModelData OutTerminal { get; set; }

		public SeriesElementModelData(SeriesElementModel model)
		{
			VoltageParameter = model.VoltageParameter;
			ResistanceParameter = model.ResistanceParameter;
			MaxCurrentCriteria = model.MaxCurrentCriteria;

			// Each terminal is converted into its own data contract, so the saved data holds no
			// reference to the live model.
			InTerminal = TerminalModelData.FromObject(model.InTerminal);
			OutTerminal = TerminalModelData.FromObject(model.OutTerminal);
		}

		public override CompPinModel ToObject(IPdnaObjectUpdateService service)
		{
			return new SeriesElementModel
			{
				VoltageParameter = VoltageParameter,
				ResistanceParameter = ResistanceParameter,
				MaxCurrentCriteria = MaxCurrentCriteria,

				InTerminal = InTerminal.ToObject(service),
				OutTerminal = OutTerminal.ToObject(service),
			};
		}
	}
}
