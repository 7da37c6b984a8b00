using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel
{
    public static class TerminalModelUtils
    {
        /// <summary>
        /// The terminal on the named pins of the component; with no names given, on all of the
        /// component's pins on the net.
        /// </summary>
        public static TerminalModel CreateTerminalModel(NetObject net, ComponentObject component, IEnumerable<string> pinNames)
        {
            IEnumerable<PinObject> pins = pinNames != null && pinNames.Any()
                ? component.Pins.Where(x => pinNames.Contains(x.Designator))
                : component.Pins.Where(x => x.Net == net.Name);
            return new TerminalModel(net, component, pins);
        }
    }
}
