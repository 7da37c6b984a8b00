// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.LinkedPropertyData: the saved form of a drawing item.
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class LinkedPropertyData : DrawingDocumentItemData
    {
        public int? FontStyleId { get; set; }
        public int? LogicalObjectId { get; set; }
        public string DirectName { get; set; }
        public string DirectValue { get; set; }
        public string PropertyNamePath { get; set; }
        public string PropertyValuePath { get; set; }
        public LinkedPropertyGroupType? Group { get; set; }
    }
}
