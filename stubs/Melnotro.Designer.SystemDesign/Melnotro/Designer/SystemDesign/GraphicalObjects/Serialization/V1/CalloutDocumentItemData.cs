// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.CalloutDocumentItemData: the saved form of a drawing item.
using System.Collections.Generic;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class CalloutDocumentItemData : DrawingDocumentItemData
    {
        public int? LineStyleId { get; set; }
        public int? FontStyleId { get; set; }
        public int? ArrowStyleId { get; set; }
        public List<CalloutSourceData> Sources { get; set; }
        public CalloutAnchorData Anchor { get; set; }
    }
}
