using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel
{
    /// <summary>
    /// Where a model connects to the board: pins of one component on one net.
    /// </summary>
    public class TerminalModel
    {
        public TerminalModel(NetObject net, ComponentObject component, IEnumerable<PinObject> pins)
        {
            Net = net;
            Component = component;
            Pins = pins != null ? pins.ToList() : null;
        }

        public NetObject Net { get; set; }

        public ComponentObject Component { get; set; }

        public List<PinObject> Pins { get; set; }
    }
}
