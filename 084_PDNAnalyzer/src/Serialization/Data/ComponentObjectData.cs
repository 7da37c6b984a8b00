/*
 * Serializable snapshot of a board component: identity, designator, description, value,
 * resistance, position and pins. FromObject captures a component together with its pins. ToObject
 * rebuilds the component, then its pins bound to it, and last passes it to the update service.
 */
using System.Linq;
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract(Name = "ComponentObject")]
    internal class ComponentObjectData : PdnaObjectBaseData
    {
        [DataMember]
        public string Designator { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public double Resistance { get; set; }

        [DataMember]
        public int X { get; set; }

        [DataMember]
        public int Y { get; set; }

        [DataMember]
        public PinObjectData[] Pins { get; set; }

        internal static ComponentObjectData FromObject(ComponentObject component)
        {
            return new ComponentObjectData
            {
                UniqueID = component.UniqueID,
                Designator = component.Designator,
                Description = component.Description,
                Value = component.Value,
                Resistance = component.Resistance,
                X = component.X,
                Y = component.Y,
                Pins = component.Pins.Select(x => PinObjectData.FromObject(x)).ToArray()
            };
        }

        /// <summary>
        /// The component must exist before its pins are rebuilt, because each pin is created with a
        /// reference to it. The update service gets the finished component by reference and may
        /// assign a different instance, which is then the one returned.
        /// </summary>
        internal ComponentObject ToObject(IPdnaObjectUpdateService service)
        {
            ComponentObject component = new ComponentObject(UniqueID, Designator, Description, Value)
            {
                Resistance = Resistance,
                X = X,
                Y = Y
            };
            component.Pins = Pins.Select(x => x.ToObject(component, service)).ToList();
            service.UpdateComponentObject(ref component);
            return component;
        }
    }
}
