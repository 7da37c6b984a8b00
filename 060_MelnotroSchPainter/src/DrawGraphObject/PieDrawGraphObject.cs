/*
 * Draws a pie wedge as a polygon. Evenly spaced points approximate the arc and the polygon closes
 * back through the centre. When the pie is solid, it is filled with the area colour before the
 * outline is drawn.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class PieDrawGraphObject : ArcDrawGraphObject {
    private const int ApproximatePointCount = 100;

    /// <summary>
    /// Returns ApproximatePointCount arc points followed by the centre. Angles are in degrees, so
    /// start 270 and end 90 become 270 to 450. The sweep is divided by the count minus one, so the
    /// first point is at the start angle and the hundredth at the end angle. Equal angles repeat
    /// one point.
    /// </summary>
    private Point[] GetPiePoints(int x, int y, int radius, double startAngle, double endAngle) {
        while (endAngle < startAngle) {
            endAngle += 360;
        }

        var pt = new Point[ApproximatePointCount + 1];
        var constantPointDelta = GeometryUtils.Radian((endAngle - startAngle) / (ApproximatePointCount - 1));
        var angle = GeometryUtils.Radian(startAngle);
        for (var counter = 0; counter < ApproximatePointCount; ++counter) {
            // Coordinates are rounded to the nearest integer; for example, centre (0,0), radius 10
            // and angle 0 give (10,0).
            pt[counter] = new Point(x + (int)Math.Round(radius * Math.Cos(angle)), y + (int)Math.Round(radius * Math.Sin(angle)));
            angle += constantPointDelta;
        }

        pt[ApproximatePointCount] = new Point(x, y);
        return pt;
    }

    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not IPie arc) {
            return;
        }

        double startAngle = arc.GetState_StartAngle();
        double endAngle = arc.GetState_EndAngle();
        TLocation location = arc.GetState_Location();
        // Only the primary radius is read, so the wedge is circular.
        int radius = arc.GetState_Radius();
        var color = ColorManager.FromDelphiColor(arc.GetState_Color());
        var pen = GetPenInfo(context, color, SchematicConstants.LineWidth[arc.GetState_LineWidth()]);
        var pts = GetPiePoints(location.X, location.Y, radius, startAngle, endAngle);

        if (arc.GetState_IsSolid()) {
            var brush = GetBrushInfo(context, ColorManager.FromDelphiColor(arc.GetState_AreaColor()));
            FillPolygon(context, brush, pts);
        }

        DrawPolygon(context, pen, pts);
    }
}
}
