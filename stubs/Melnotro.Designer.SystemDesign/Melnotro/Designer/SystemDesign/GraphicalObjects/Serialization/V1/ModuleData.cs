// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.ModuleData: the saved form of a drawing item.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class ModuleData : DrawingDocumentItemData
    {
        public int? LineStyleId { get; set; }
        public int? FillStyleId { get; set; }
        public int? LogicalObjectId { get; set; }
    }
}
