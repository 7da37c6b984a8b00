// Stand-in for the host's interop struct RT_PCB.TSnappingEntitySet: the snapping entities that are on.
using System.Linq;

namespace RT_PCB
{
    public struct TSnappingEntitySet
    {
        private readonly TSnappingEntity[] values;

        public TSnappingEntitySet(TSnappingEntity[] values)
        {
            this.values = values.Distinct().ToArray();
        }

        public TSnappingEntity[] GetValues() => values ?? new TSnappingEntity[0];
    }
}
