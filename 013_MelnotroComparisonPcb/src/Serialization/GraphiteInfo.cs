/*
 * Plain data classes. GraphiteInfo holds a sequence of LayerInfo, and each LayerInfo carries a
 * layer's id, kind, names, color, reference layer and comparison-layer fields.
 */
using System.Collections.Generic;

namespace Melnotro.Comparison.Pcb.Serialization
{
    class GraphiteInfo
    {
        public IEnumerable<LayerInfo> Layers { get; set; }
    }

    class LayerInfo
    {
        public int LayerId { get; set; }

        public int LayerKind { get; set; }

        public string SearchName { get; set; }
        public string LayerColor { get; set; }

        public int ReferenceLayerId { get; set; }

        public string Name { get; set; }

        public bool IsComparisonLayer { get; set; }

        public string ComparisonLayerKind { get; set; }

        public int ReferenceLayerPosition { get; set; }
        public int BoardShapeNodeItemId { get; set; }

        /// <summary>
        /// Uses the ShouldSerialize naming pattern that serializers such as XmlSerializer and
        /// Json.NET recognize, so BoardShapeNodeItemId is written only when it is positive.
        /// </summary>
        public bool ShouldSerializeBoardShapeNodeItemId()
        {
            return BoardShapeNodeItemId > 0;
        }

        /// <summary>
        /// LayerId 1 with Name Top renders as "1 Top".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", LayerId, Name);
        }
    }
}
