/*
 * Draws an error marker as an X inside a circle in the marker's colour, and outlines the object's
 * bounds as a guide rectangle.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class ErrorMarkerDrawGraphObject : DrawGraphObjectBase {
    /// <summary>
    /// This is both the half-length of each cross arm and the circle radius.
    /// </summary>
    private const int MarkerRadius = 4;

    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not IErrorMarker marker) {
            return;
        }

        TLocation location = marker.GetState_Location();
        int x = location.X;
        int y = location.Y;

        PenInfo pen = GetPenInfo(context, ColorManager.FromDelphiColor(marker.GetState_Color()));

        // The diagonals cross at the location. At (50,50) they run from (46,46) to (54,54) and
        // from (46,54) to (54,46), inside the square that bounds the radius-4 circle.
        DrawLine(context, pen, x - MarkerRadius, y - MarkerRadius, x + MarkerRadius, y + MarkerRadius);
        DrawLine(context, pen, x - MarkerRadius, y + MarkerRadius, x + MarkerRadius, y - MarkerRadius);
        DrawCircle(context, pen, x, y, MarkerRadius);
    }

    public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        // There is no type check here; the rectangle comes from the NonAccessibleChildrenBounds of
        // whatever object is passed.
        Rectangle bounds = graphicalObject.NonAccessibleChildrenBounds;
        PenInfo guidePen = GetGuideLinePenInfo(context, graphicalObject);
        DrawRectangle(context, guidePen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
    }
}
}
