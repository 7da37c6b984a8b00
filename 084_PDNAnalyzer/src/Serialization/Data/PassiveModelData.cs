/*
 * Data contract for a passive element pin model. It carries the enabled flag and resistance along
 * with the power and ground terminals stored by the base class. Only these values cross a round
 * trip; other PassiveModel state is left at its defaults in the rebuilt model.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal class PassiveModelData : PowerGroundCompPinModelData
    {
        [DataMember]
        public bool Enable { get; set; }

        [DataMember]
        public double Resistance { get; set; }

        internal static CompPinModelData FromObject(PassiveModel pinModel)
        {
            PassiveModelData data = new PassiveModelData
            {
                Enable = pinModel.Enable,
                Resistance = pinModel.Resistance
            };
            data.ToPowerGroundTerminalData(pinModel);
            return data;
        }

        public override CompPinModel ToObject(IPdnaObjectUpdateService service)
        {
            PassiveModel model = new PassiveModel
            {
                Enable = Enable,
                Resistance = Resistance
            };
            UpdateModelTerminal(model, service);
            return model;
        }
    }
}
