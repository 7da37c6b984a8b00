/*
 * Base shape of every compared object in the report, used by both the logical and physical
 * serializers. It carries a document id and an object id, display data, the kind of change and
 * nested child items, plus the base and target primitives, layer ids and net names that the
 * physical serializer fills. The ShouldSerialize methods keep the output sparse: empty strings,
 * null arrays and non-positive layer ids are left out.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ComparisonObject
    {
        public string DisplayText { get; set; }

        public string Name { get; set; }

        public string ObjectKind { get; set; }

        public string DocumentId { get; set; }

        public string Id { get; set; }

        public string ModificationKind { get; set; }

        public string GroupId { get; set; }

        public bool ShouldSerializeGroupId()
        {
            return !string.IsNullOrEmpty(GroupId);
        }

        public ComparisonObject[] Items { get; set; }

        public bool ShouldSerializeItems()
        {
            return Items != null;
        }

        public int[] Primitives_Base { get; set; }

        public int[] Primitives_Target { get; set; }

        public int LayerId_Base { get; set; }

        public int LayerId_Target { get; set; }

        public string NetName_Base { get; set; }

        public string NetName_Target { get; set; }

        public bool ShouldSerializeName()
        {
            return !string.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeNetName_Base()
        {
            return !string.IsNullOrEmpty(NetName_Base);
        }
        public bool ShouldSerializeNetName_Target()
        {
            return !string.IsNullOrEmpty(NetName_Target);
        }
        public bool ShouldSerializePrimitives_Base()
        {
            return Primitives_Base != null;
        }
        public bool ShouldSerializePrimitives_Target()
        {
            return Primitives_Target != null;
        }
        /// <summary>
        /// A layer id of zero or below counts as absent, so an object with LayerId_Base 0 and
        /// LayerId_Target 5 writes only the target layer.
        /// </summary>
        public bool ShouldSerializeLayerId_Base()
        {
            return LayerId_Base > 0;
        }
        public bool ShouldSerializeLayerId_Target()
        {
            return LayerId_Target > 0;
        }
    }
}
