/*
 * Draws a schematic line segment from its location to its corner, with width and dash style taken
 * from the line's state, and shows a single handle at the segment's midpoint.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class LineDrawGraphObject : DrawGraphObjectBase {
    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not ISchLine line) {
            return;
        }

        TLocation location = line.GetState_Location();
        TLocation corner = line.GetState_Corner();
        var color = ColorManager.FromDelphiColor(line.GetState_Color());
        var pen = GetPenInfo(context, color, TSizeHelper.GetValue(line.GetState_LineWidth()));
        // The dash style is set on the pen after GetPenInfo returns.
        pen.DashStyle = TLineStyleHelper.ToDashStyle(line.GetState_LineStyle());

        DrawLine(context, pen, location.X, location.Y, corner.X, corner.Y);
    }

    public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not ISchLine line) {
            return;
        }

        Handles handles = PrepareGraphicalHandlesLocation(line);
        BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject);
        PenInfo pen = GetGraphicalHandlePen(context);

        // The midpoint uses integer division, which truncates toward zero. For example, (0,0) to
        // (5,3) gives (2,1), and (-5,0) to (0,0) gives (-2,0).
        var p = new Point((handles.LocationStart.X + handles.LocationEnd.X) / 2, (handles.LocationStart.Y + handles.LocationEnd.Y) / 2);
        DrawGraphicalHandle(context, p, brush, pen);
    }

    /// <summary>
    /// Packs both endpoints so that DrawGraphicalHandles can average them.
    /// </summary>
    private Handles PrepareGraphicalHandlesLocation(ISchLine line) {
        TLocation location = line.GetState_Location();
        TLocation corner = line.GetState_Corner();

        return new Handles
        {
            LocationStart = new Point(location.X, location.Y),
            LocationEnd = new Point(corner.X, corner.Y)
        };
    }

    private struct Handles {
        public Point LocationStart;
        public Point LocationEnd;
    }
}
}
