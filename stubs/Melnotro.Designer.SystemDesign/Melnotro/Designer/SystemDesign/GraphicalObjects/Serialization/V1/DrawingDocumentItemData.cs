// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.DrawingDocumentItemData: the saved form of a drawing item.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class DrawingDocumentItemData
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public bool? Selectable { get; set; }
        public bool? OriginatedFromTemplate { get; set; }
    }
}
