// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry.LineDocumentItem: a line.
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry
{
    public class LineDocumentItem : DrawingDocumentItem
    {
        public LineDocumentItem() { }

        public LineDocumentItem(int id) : base(id) { }

        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public LineStyle LineStyle { get; set; }
    }
}
