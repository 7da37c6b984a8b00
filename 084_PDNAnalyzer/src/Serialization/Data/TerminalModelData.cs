/*
 * Serializable form of a terminal: the net, component and pins it connects to. Any of these may be
 * absent and is then stored as null. ToObject rebuilds the component first so that each rebuilt
 * pin can be bound to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract(Name = "TerminalModel")]
    internal class TerminalModelData
    {
        [DataMember]
        public NetObjectData Net { get; set; }

        [DataMember]
        public ComponentObjectData Component { get; set; }

        [DataMember]
        public PinObjectData[] Pins { get; set; }

        internal static TerminalModelData FromObject(TerminalModel terminal)
        {
            return new TerminalModelData
            {
                Net = terminal.Net != null ? NetObjectData.FromObject(terminal.Net) : null,
                Component = terminal.Component != null ? ComponentObjectData.FromObject(terminal.Component) : null,
                Pins = terminal.Pins != null ? terminal.Pins.Select(x => PinObjectData.FromObject(x)).ToArray() : null
            };
        }

        internal TerminalModel ToObject(IPdnaObjectUpdateService service)
        {
            NetObject net = Net != null ? Net.ToObject(service) : null;
            ComponentObject component = Component != null ? Component.ToObject(service) : null;
            // The Select is deferred, so pins are built only when the sequence is enumerated. The
            // component they are bound to is null when no component was stored. Each terminal
            // rebuilds its own component, so two terminals on one part give two separate objects
            // unless the update service maps them to one.
            IEnumerable<PinObject> pins = Pins != null ? Pins.Select(x => x.ToObject(component, service)) : null;
            return new TerminalModel(net, component, pins);
        }
    }
}
