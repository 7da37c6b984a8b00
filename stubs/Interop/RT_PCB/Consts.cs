// Stand-in for the host's interop constants RT_PCB.Consts.
using System.Collections.Generic;
using System.Linq;

namespace RT_PCB
{
    public static class Consts
    {
        /// <summary>The signal layers, top to bottom.</summary>
        public static readonly TV6_Layer[] V6_SignalLayers =
            Enumerable.Range((int)TV6_Layer.eV6_TopLayer, TV6_Layer.eV6_BottomLayer - TV6_Layer.eV6_TopLayer + 1).Cast<TV6_Layer>().ToArray();

        /// <summary>Display names of the snapping entities: the member name.</summary>
        public static readonly IReadOnlyDictionary<TSnappingEntity, string> cSnappingEntityStrings =
            ((TSnappingEntity[])System.Enum.GetValues(typeof(TSnappingEntity))).Distinct().ToDictionary(e => e, e => e.ToString());
    }
}
