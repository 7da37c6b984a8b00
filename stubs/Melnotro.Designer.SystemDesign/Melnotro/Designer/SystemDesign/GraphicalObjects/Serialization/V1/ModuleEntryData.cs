// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.ModuleEntryData: the saved form of a drawing item.
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class ModuleEntryData : DrawingDocumentItemData
    {
        public int? LineStyleId { get; set; }
        public int? FillStyleId { get; set; }
        public int? LogicalObjectId { get; set; }
        public ModuleSide? DockType { get; set; }
    }
}
