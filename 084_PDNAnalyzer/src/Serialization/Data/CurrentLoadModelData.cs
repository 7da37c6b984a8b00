/*
 * Data contract for a current-sink load. It stores the load current plus the inherited minimum and
 * maximum voltage criteria, and keeps its terminals through the power/ground base.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal class CurrentLoadModelData : PowerGroundLoadCompPinModelData
    {
        [DataMember]
        public double LoadCurrentParameter { get; set; }

        internal static CompPinModelData FromObject(CurrentLoadModel model)
        {
            CurrentLoadModelData data = new CurrentLoadModelData
            {
                MinVoltageCriteria = model.MinVoltageCriteria,
                MaxVoltageCriteria = model.MaxVoltageCriteria,
                LoadCurrentParameter = model.LoadCurrentParameter
            };
            data.ToPowerGroundTerminalData(model);
            return data;
        }

        /// <summary>
        /// Reverse of FromObject. The three scalar values and the two terminals are the whole state
        /// carried across.
        /// </summary>
        public override CompPinModel ToObject(IPdnaObjectUpdateService service)
        {
            CurrentLoadModel model = new CurrentLoadModel
            {
                LoadCurrentParameter = LoadCurrentParameter,
                MinVoltageCriteria = MinVoltageCriteria,
                MaxVoltageCriteria = MaxVoltageCriteria
            };
            UpdateModelTerminal(model, service);
            return model;
        }
    }
}
