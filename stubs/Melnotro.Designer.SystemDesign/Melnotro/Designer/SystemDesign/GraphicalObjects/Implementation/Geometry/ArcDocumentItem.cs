// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry.ArcDocumentItem: an arc.
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry
{
    public class ArcDocumentItem : DrawingDocumentItem
    {
        public ArcDocumentItem() { }

        public ArcDocumentItem(int id) : base(id) { }

        public LineStyle LineStyle { get; set; }
        public Point CenterPoint { get; set; }
        public Point MiddlePoint { get; set; }
        public Point FirstExtremePoint { get; set; }
        public Point SecondExtremePoint { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double Radius { get; set; }
    }
}
