// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Arc.PointEditors.FirstExtremePointEditStrategy: moves the first end handle of an arc.
using System.Windows;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Arc.PointEditors
{
    public class FirstExtremePointEditStrategy
    {
        public void EditPoint(ArcDocumentItem arc, Point point)
        {
            arc.FirstExtremePoint = point;
        }
    }
}
