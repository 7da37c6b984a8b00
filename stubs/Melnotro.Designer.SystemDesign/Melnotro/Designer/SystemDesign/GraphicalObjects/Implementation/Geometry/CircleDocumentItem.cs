// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry.CircleDocumentItem: a circle.
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry
{
    public class CircleDocumentItem : DrawingDocumentItem
    {
        public CircleDocumentItem() { }

        public CircleDocumentItem(int id) : base(id) { }


    }
}
