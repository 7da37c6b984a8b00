// Stand-in for the host's interop class PCB.PCBConstant: sets of layers.
using System;
using System.Collections.Generic;
using System.Linq;
using RT_PCB;

namespace PCB
{
    public static class PCBConstant
    {
        /// <summary>The copper signal layers: top, mid and bottom.</summary>
        public static readonly HashSet<TV6_Layer> V6SignalLayersSet =
            new HashSet<TV6_Layer>(Enum.GetValues(typeof(TV6_Layer)).Cast<TV6_Layer>().Where(l => new V7_Layer(l).IsSignalLayer()));

        /// <summary>Every layer.</summary>
        public static readonly HashSet<TV6_Layer> V6AllLayersSet = new HashSet<TV6_Layer>(Enum.GetValues(typeof(TV6_Layer)).Cast<TV6_Layer>());
    }
}
