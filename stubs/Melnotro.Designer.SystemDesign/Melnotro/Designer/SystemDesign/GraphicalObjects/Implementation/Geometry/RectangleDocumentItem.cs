// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry.RectangleDocumentItem: a rectangle.
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry
{
    public class RectangleDocumentItem : DrawingDocumentItem
    {
        public RectangleDocumentItem() { }

        public RectangleDocumentItem(int id) : base(id) { }

        public Rect Rect { get; set; }
        public LineStyle LineStyle { get; set; }
        public FillStyle FillStyle { get; set; }
    }
}
