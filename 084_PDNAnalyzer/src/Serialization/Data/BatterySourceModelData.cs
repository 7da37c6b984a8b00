/*
 * Data contract for a battery source pin model. Its voltage, resistance and current limits are
 * copied field by field between the model and this contract, and the two terminals are handled by
 * the power/ground base class.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal class BatterySourceModelData : PowerGroundCompPinModelData
    {
        [DataMember]
        public double VoltageParameter { get; set; }

        [DataMember]
        public double ResistanceParameter { get; set; }

        [DataMember]
        public double MaxCurrentCriteria { get; set; }

        [DataMember]
        public double MaxPowerPinsCurrentCriteria { get; set; }

        [DataMember]
        public double MaxGndPinsCurrentCriteria { get; set; }

        /// <summary>
        /// Copies the scalar values first and then both terminals into a new contract. ToObject is
        /// the exact reverse and must stay in step with it: a field added on one side only is lost
        /// on a round trip.
        /// </summary>
        internal static BatterySourceModelData FromObject(BatterySourceModel voltageSourceModel)
        {
            BatterySourceModelData data = new BatterySourceModelData
            {
                VoltageParameter = voltageSourceModel.VoltageParameter,
                ResistanceParameter = voltageSourceModel.ResistanceParameter,
                MaxCurrentCriteria = voltageSourceModel.MaxCurrentCriteria,
                MaxPowerPinsCurrentCriteria = voltageSourceModel.MaxPowerPinsCurrentCriteria,
                MaxGndPinsCurrentCriteria = voltageSourceModel.MaxGndPinsCurrentCriteria
            };
            data.ToPowerGroundTerminalData(voltageSourceModel);
            return data;
        }

        public override CompPinModel ToObject(IPdnaObjectUpdateService service)
        {
            BatterySourceModel model = new BatterySourceModel
            {
                VoltageParameter = VoltageParameter,
                ResistanceParameter = ResistanceParameter,
                MaxCurrentCriteria = MaxCurrentCriteria,
                MaxPowerPinsCurrentCriteria = MaxPowerPinsCurrentCriteria,
                MaxGndPinsCurrentCriteria = MaxGndPinsCurrentCriteria
            };
            // Rebuilds the terminals through the update service, which receives each rebuilt net
            // and component by reference.
            UpdateModelTerminal(model, service);
            return model;
        }
    }
}
