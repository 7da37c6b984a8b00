/*
 * Shared base for pin models that have a power terminal and a ground terminal. Subclasses call
 * ToPowerGroundTerminalData after setting their own fields and UpdateModelTerminal when
 * rebuilding. Both terminals must be non-null in both directions, because each is converted
 * without a null check.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal abstract class PowerGroundCompPinModelData : CompPinModelData
    {
        [DataMember]
        public TerminalModelData PowerTerminal { get; set; }

        [DataMember]
        public TerminalModelData GroundTerminal { get; set; }

        protected void ToPowerGroundTerminalData(PowerGroundCompPinModel model)
        {
            PowerTerminal = TerminalModelData.FromObject(model.PowerTerminal);
            GroundTerminal = TerminalModelData.FromObject(model.GroundTerminal);
        }

        protected void UpdateModelTerminal(PowerGroundCompPinModel model, IPdnaObjectUpdateService service)
        {
            model.PowerTerminal = PowerTerminal.ToObject(service);
            model.GroundTerminal = GroundTerminal.ToObject(service);
        }
    }
}
