/*
 * Paints an elliptical arc, its angle and radius handles, the hit tests on those handles and its
 * guide lines, building on ArcDrawGraphObject. Each method returns early, or returns Unused for
 * hit tests, when the object is not an IEllipticalArc. Handle points come from
 * PrepareGraphicalHandlesLocation, which drawing and hit testing share. Angle points are placed on
 * the ellipse through GeometryUtils.GetPointFromAngleForEllipse. Only DoDraw normalizes the angles
 * first; the handle and guide-line code uses them as stored.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class EllipticalArcDrawGraphObject : ArcDrawGraphObject {
    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not IEllipticalArc ellipse) {
            return;
        }

        // Angles pass through GeometryUtils.NormalizeAngle before DrawArc and are narrowed to
        // float for the drawing call.
        var startAngle = (float)GeometryUtils.NormalizeAngle((float)ellipse.GetState_StartAngle());
        var endAngle = (float)GeometryUtils.NormalizeAngle((float)ellipse.GetState_EndAngle());
        var location = ellipse.GetState_Location();
        var radius = (int)ellipse.GetState_Radius();
        var secondaryRadius = (int)ellipse.GetState_SecondaryRadius();

        var color = ColorManager.FromDelphiColor(ellipse.GetState_Color());
        // The line-width state indexes the SchematicConstants.LineWidth table.
        var pen = GetPenInfo(context, color, SchematicConstants.LineWidth[ellipse.GetState_LineWidth()]);

        DrawArc(context, pen, location.X, location.Y, radius, secondaryRadius, startAngle, endAngle);
    }

    public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not IEllipticalArc arc) {
            return;
        }

        Handles handles = PrepareGraphicalHandlesLocation(arc);
        BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject);
        PenInfo pen = GetGraphicalHandlePen(context);

        // Three handles are drawn. SecondaryRadiusLocation is also computed, but only HitTest uses
        // it.
        DrawGraphicalHandle(context, handles.EndAngleLocation, brush, pen);
        DrawGraphicalHandle(context, handles.RadiusLocation, brush, pen);
        DrawGraphicalHandle(context, handles.StartAngleLocation, brush, pen);
    }

    /// <summary>
    /// Angle handles lie on the ellipse at their angle, while the radius handles sit on the axes.
    /// For example, location (0,0) with radius 40 and secondary radius 20 puts them at (40,0) and
    /// (0,20).
    /// </summary>
    private Handles PrepareGraphicalHandlesLocation(IEllipticalArc arc) {
        var startAngle = (float)arc.GetState_StartAngle();
        var endAngle = (float)arc.GetState_EndAngle();
        var location = arc.GetState_Location();
        var radius = (int)arc.GetState_Radius();
        var secondaryRadius = (int)arc.GetState_SecondaryRadius();

        return new Handles
        {
            EndAngleLocation = GeometryUtils.GetPointFromAngleForEllipse(location.X, location.Y, radius, secondaryRadius, endAngle),
            StartAngleLocation = GeometryUtils.GetPointFromAngleForEllipse(location.X, location.Y, radius, secondaryRadius, startAngle),
            RadiusLocation = new Point(location.X + radius, location.Y),
            SecondaryRadiusLocation = new Point(location.X, location.Y + secondaryRadius),
        };
    }

    public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y) {
        if (graphObject.DrawObj is not IEllipticalArc arc) {
            return THitTestResult.Unused;
        }

        // Handles are tested only for a selected arc. The checks run in a fixed order and the
        // first match is returned, so overlapping handles resolve to the earlier check. Any other
        // point goes to the base hit test.
        if (graphObject.Selected) {
            Handles handles = PrepareGraphicalHandlesLocation(arc);

            if (context.Settings.IsPointOnHandle(handles.EndAngleLocation, x, y)) {
                return THitTestResult.StartAngleHandle;
            }

            if (context.Settings.IsPointOnHandle(handles.StartAngleLocation, x, y)) {
                return THitTestResult.EndAngleHandle;
            }

            if (context.Settings.IsPointOnHandle(handles.RadiusLocation, x, y)) {
                return THitTestResult.RadiusHandle;
            }

            if (context.Settings.IsPointOnHandle(handles.SecondaryRadiusLocation, x, y)) {
                return THitTestResult.SecondaryRadiusHandle;
            }
        }

        return base.HitTest(context, graphObject, hitTester, x, y);
    }

    public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not IEllipticalArc ellipse) {
            return;
        }

        var startAngle = (float)ellipse.GetState_StartAngle();
        var endAngle = (float)ellipse.GetState_EndAngle();
        var location = ellipse.GetState_Location();
        var radius = (int)ellipse.GetState_Radius();
        var secondaryRadius = (int)ellipse.GetState_SecondaryRadius();

        // The guide spokes use GetPointFromAngle with the primary radius only, so they end on a
        // circle of that radius, not on the ellipse.
        var endPoint = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, startAngle);
        PenInfo guidePen = GetGuideLinePenInfo(context, graphicalObject);
        DrawLine(context, guidePen, location.X, location.Y, endPoint.X, endPoint.Y);

        // When both angles are equal, only the first spoke is drawn, with no second spoke and no
        // guide arc.
        if (startAngle != endAngle) {
            var startPoint = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, endAngle);
            DrawLine(context, guidePen, location.X, location.Y, startPoint.X, startPoint.Y);
            // The guide arc is passed the end angle first and the start angle second, the reverse
            // of the DoDraw call.
            DrawArc(context, guidePen, location.X, location.Y, radius, secondaryRadius, endAngle, startAngle);
        }
    }

    private struct Handles {
        public Point EndAngleLocation;
        public Point StartAngleLocation;
        public Point RadiusLocation;
        public Point SecondaryRadiusLocation;
    }
}
}
