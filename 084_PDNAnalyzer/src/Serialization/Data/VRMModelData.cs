/*
 * Common data contract for voltage regulator models: input and output network names plus voltage,
 * resistance and current criteria. The constructor captures these from any VoltageRegulatorModel
 * and stores a missing network as a null name. SetModelData writes the numeric values back into a
 * model that a subclass has created.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal abstract class VRMModelData : CompPinModelData
    {
        [DataMember]
        public string InNetwork { get; set; }

        [DataMember]
        public string OutNetwork { get; set; }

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
        /// Networks are stored only by name, so the links to NetworkModel objects are not part of
        /// the data.
        /// </summary>
        public VRMModelData(VoltageRegulatorModel model)
        {
            InNetwork = model.InNetwork != null ? model.InNetwork.Name : null;
            OutNetwork = model.OutNetwork != null ? model.OutNetwork.Name : null;
            VoltageParameter = model.VoltageParameter;
            ResistanceParameter = model.ResistanceParameter;
            MaxCurrentCriteria = model.MaxCurrentCriteria;
            MaxPowerPinsCurrentCriteria = model.MaxPowerPinsCurrentCriteria;
            MaxGndPinsCurrentCriteria = model.MaxGndPinsCurrentCriteria;
        }

        /// <summary>
        /// Writes back only the five numeric values; the network names are not applied by this
        /// method.
        /// </summary>
        protected void SetModelData(VoltageRegulatorModel model)
        {
            model.VoltageParameter = VoltageParameter;
            model.ResistanceParameter = ResistanceParameter;
            model.MaxCurrentCriteria = MaxCurrentCriteria;
            model.MaxPowerPinsCurrentCriteria = MaxPowerPinsCurrentCriteria;
            model.MaxGndPinsCurrentCriteria = MaxGndPinsCurrentCriteria;
        }
    }
}
