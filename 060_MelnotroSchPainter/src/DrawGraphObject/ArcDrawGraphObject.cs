/*
 * Draws a schematic arc, its three selection handles and its editing guide lines, and turns clicks
 * on those handles into hit results. DoDraw normalizes both angles before it tests for a full
 * circle. The handle, hit-test and guide-line code use the raw angles.
 * PrepareGraphicalHandlesLocation is shared by DrawGraphicalHandles and HitTest, so the points
 * that are drawn are the same points that are tested. Every public method returns at once when the
 * drawn object is not an IArc.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Basic;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;
using Utils = Melnotro.Sch.Painter.Extensions.Utils;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class ArcDrawGraphObject : DrawGraphObjectBase
    {
        public override void DoDraw(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IArc arc))
            {
                return;
            }
            // Both angles are normalized so that wrap-around values can be compared directly in
            // the full-circle test below.
            float startAngle = GeometryUtils.NormalizeAngle((float)arc.GetState_StartAngle());
            float endAngle = GeometryUtils.NormalizeAngle((float)arc.GetState_EndAngle());
            TLocation location = arc.GetState_Location();
            int radius = arc.GetState_Radius();
            Color color = ColorManager.FromDelphiColor(arc.GetState_Color());
            // The arc's line-width enum is looked up in SchematicConstants.LineWidth to get the
            // actual pen width.
            PenInfo penInfo = GetPenInfo(context, color, SchematicConstants.LineWidth[arc.GetState_LineWidth()]);
            // A zero sweep, or a 0 to 360 span in either order, counts as a full circle. For
            // example, start 0 and end 360 take this branch, and so do start 90 and end 90.
            if (startAngle == endAngle || (startAngle == 0f && endAngle == 360f) || (endAngle == 0f && startAngle == 360f))
            {
                DrawCircle(context, penInfo, location.X, location.Y, radius);
            }

            // The radius is passed as both the horizontal and the vertical radius, so the arc is
            // circular rather than elliptical.
            DrawArc(context, penInfo, location.X, location.Y, radius, radius, startAngle, endAngle);
        }

        /// <summary>
        /// Draws handles at the end angle, the middle angle and the start angle, in that order,
        /// with one shared brush and pen.
        /// </summary>
        public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IArc arc))
            {
                return;
            }
            var handles = PrepareGraphicalHandlesLocation(arc);
            BrushInfo graphicalHandleBrush = GetGraphicalHandleBrush(context, graphicalObject);
            PenInfo graphicalHandlePen = GetGraphicalHandlePen(context);
            DrawGraphicalHandle(context, handles.EndAngleLocation, graphicalHandleBrush, graphicalHandlePen);
            DrawGraphicalHandle(context, handles.RadiusLocation, graphicalHandleBrush, graphicalHandlePen);
            DrawGraphicalHandle(context, handles.StartAngleLocation, graphicalHandleBrush, graphicalHandlePen);
        }

        /// <summary>
        /// Each handle is the point on the circle at a given angle from the center. The middle
        /// handle uses Utils.MiddleAngle of the raw start and end angles.
        /// </summary>
        private Handles PrepareGraphicalHandlesLocation(IArc arc)
        {
            float startAngle = (float)arc.GetState_StartAngle();
            float endAngle = (float)arc.GetState_EndAngle();
            float angle = Utils.MiddleAngle(startAngle, endAngle);
            TLocation location = arc.GetState_Location();
            int radius = arc.GetState_Radius();
            return new Handles
            {
                EndAngleLocation = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, endAngle),
                StartAngleLocation = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, startAngle),
                RadiusLocation = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, angle)
            };
        }

        /// <summary>
        /// Handles are tested only while the object is selected. The end handle is checked first,
        /// then the start handle, then the middle handle, so the first match wins where handles
        /// overlap. The end handle maps to Vertex2, the start handle to Vertex1, and the middle
        /// handle to a move. Any other point goes to the base hit test.
        /// </summary>
        public override THitTestResult HitTest(Melnotro.Sch.Painter.ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
        {
            if (!(graphObject.DrawObj is IArc arc))
                return THitTestResult.eHit_None;

            if (graphObject.Selected)
            {
                var points = PrepareGraphicalHandlesLocation(arc);
                if (context.Settings.IsPointOnHandle(points.EndAngleLocation, x, y))
                    return THitTestResult.eHit_Vertex2;
                if (context.Settings.IsPointOnHandle(points.StartAngleLocation, x, y))
                    return THitTestResult.eHit_Vertex1;
                if (context.Settings.IsPointOnHandle(points.RadiusLocation, x, y))
                    return THitTestResult.eHit_Move;
            }

            return base.HitTest(context, graphObject, hitTester, x, y);
        }

        /// <summary>
        /// Always draws a radius line from the center to the start point. When the angles differ,
        /// it also draws the end radius and an arc with the guide-line pen.
        /// </summary>
        public override void DrawGuideLines(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IArc arc))
                return;

            float startAngle = (float)arc.GetState_StartAngle();
            float endAngle = (float)arc.GetState_EndAngle();
            TLocation location = arc.GetState_Location();
            int radius = arc.GetState_Radius();
            Point startPoint = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, startAngle);
            PenInfo guideLinePenInfo = GetGuideLinePenInfo(context, graphicalObject);
            DrawLine(context, guideLinePenInfo, location.X, location.Y, 
                startPoint.X, startPoint.Y);

            if (startAngle != endAngle)
            {
                Point endPoint = GeometryUtils.GetPointFromAngle(location.X, location.Y, radius, endAngle);
                DrawLine(context, guideLinePenInfo, location.X, location.Y,
                    endPoint.X, endPoint.Y);
                // The angles are passed end first and then start, the reverse of the order DoDraw
                // uses.
                DrawArc(context, guideLinePenInfo, location.X, location.Y,
                    radius, radius, endAngle, startAngle);
            }
        }

        /// <summary>
        /// Holds the three handle positions, in drawing coordinates, computed from the arc's state.
        /// </summary>
        private struct Handles
        {
            public Point EndAngleLocation;
            public Point StartAngleLocation;
            public Point RadiusLocation;
        }
    }
}
