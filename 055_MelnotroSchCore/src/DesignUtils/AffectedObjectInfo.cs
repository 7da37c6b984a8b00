/*
 * Pairs an immutable object id with a settable record of what affected that object.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.DesignUtils
{
    public class AffectedObjectInfo
    {
        public Layer2Id Id { get; }
        public AffectionSource AffectedBy { get; set; }

        public AffectedObjectInfo(Layer2Id id)
        {
            Id = id;
        }
    }
}
