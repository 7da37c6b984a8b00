// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.ArcDocumentItemData: the saved form of a drawing item.
using System.Windows;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class ArcDocumentItemData : DrawingDocumentItemData
    {
        public int? LineStyleId { get; set; }
        public Point? CenterPoint { get; set; }
        public Point? MiddlePoint { get; set; }
        public Point? FirstExtremePoint { get; set; }
        public Point? SecondExtremePoint { get; set; }
        public double? StartAngle { get; set; }
        public double? EndAngle { get; set; }
        public double? Radius { get; set; }
    }
}
