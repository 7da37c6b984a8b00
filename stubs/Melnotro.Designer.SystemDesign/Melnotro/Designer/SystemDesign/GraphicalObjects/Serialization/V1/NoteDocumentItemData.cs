// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.NoteDocumentItemData: the saved form of a drawing item.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class NoteDocumentItemData : DrawingDocumentItemData
    {
        public int? TitleFontStyleId { get; set; }
        public int? ElementFontStyleId { get; set; }
    }
}
