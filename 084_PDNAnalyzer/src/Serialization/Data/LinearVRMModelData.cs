/*
 * Data contract for a linear regulator model. On top of the regulator fields captured by the VRM
 * base, it records quiescent current, a power dissipation limit and three terminals: input, output
 * and reference. Serializing goes through the constructor; deserializing creates an empty model
 * and fills it through SetModelData.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal class LinearVRMModelData : VRMModelData
    {
        [DataMember]
        public double QuiescentCurrentParameter { get; set; }

        [DataMember]
        public double MaxPowerDissipationCriteria { get; set; }

        [DataMember]
        public TerminalModelData InTerminal { get; set; }

        [DataMember]
        public TerminalModelData OutTerminal { get; set; }

        [DataMember]
        public TerminalModelData RefTerminal { get; set; }

        /// <summary>
        /// Each terminal is converted with TerminalModelData.FromObject, which reads the terminal's
        /// members, so all three terminals must be set on the model.
        /// </summary>
        public LinearVRMModelData(LinearVRMModel model) : base(model)
        {
            QuiescentCurrentParameter = model.QuiescentCurrentParameter;
            MaxPowerDissipationCriteria = model.MaxPowerDissipationCriteria;
            InTerminal = TerminalModelData.FromObject(model.InTerminal);
            OutTerminal = TerminalModelData.FromObject(model.OutTerminal);
            RefTerminal = TerminalModelData.FromObject(model.RefTerminal);
        }

        /// <summary>
        /// Runs the base overload first, so the shared regulator values are set before the
        /// linear-specific values and the three terminals.
        /// </summary>
        protected void SetModelData(LinearVRMModel model, IPdnaObjectUpdateService service)
        {
            SetModelData(model);
            model.QuiescentCurrentParameter = QuiescentCurrentParameter;
            model.MaxPowerDissipationCriteria = MaxPowerDissipationCriteria;
            model.InTerminal = InTerminal.ToObject(service);
            model.OutTerminal = OutTerminal.ToObject(service);
            model.RefTerminal = RefTerminal.ToObject(service);
        }

        public override CompPinModel ToObject(IPdnaObjectUpdateService service)
        {
            LinearVRMModel model = new LinearVRMModel();
            SetModelData(model, service);
            return model;
        }
    }
}
