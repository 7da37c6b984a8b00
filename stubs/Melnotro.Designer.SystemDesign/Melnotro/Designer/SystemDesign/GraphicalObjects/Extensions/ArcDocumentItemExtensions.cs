// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Extensions.ArcDocumentItemExtensions: arc geometry.
using System;
using System.Windows;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Extensions
{
    public static class ArcDocumentItemExtensions
    {
        /// <summary>The point on the arc's circle at the angle in degrees, counter-clockwise with y pointing down.</summary>
        public static Point GetPointByAngle(this ArcDocumentItem arc, double angle)
        {
            var radians = angle * Math.PI / 180;
            return new Point(arc.CenterPoint.X + arc.Radius * Math.Cos(radians), arc.CenterPoint.Y - arc.Radius * Math.Sin(radians));
        }
    }
}
