// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.DrawingDocumentItem: the base of every item on a sheet.
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public class DrawingDocumentItem
    {
        public DrawingDocumentItem() { }

        public DrawingDocumentItem(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
        public DrawingDocumentItem Parent { get; set; }
        public virtual DrawingDocumentItemType ItemType => DrawingDocumentItemType.Graphic;
        public bool Selectable { get; set; } = true;
        public bool OriginatedFromTemplate { get; set; }
    }
}
