/*
 * Draws a basic polyline as separate straight segments between consecutive vertices, using the
 * object's color, width and dash style. The same segments are drawn with the guide-line pen for
 * editing. Both paths read vertices through GetVertexPoints, which turns the object's one-based
 * vertex list into a zero-based point array.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class BasicPolyLineDrawGrpahObject : PolygonDrawGraphObject
    {
        /// <summary>
        /// Vertex indices on the object are one-based, so array slot i reads vertex i + 1. A vertex
        /// count of 0 gives an empty array.
        /// </summary>
        private Point[] GetVertexPoints(IBasicPolyline poly)
        {
            Point[] points = new Point[poly.GetState_VerticesCount()];
            for (int i = 0; i < points.Length; i++)
            {
                var vertex = poly.GetState_Vertex(i + 1);
                points[i].X = vertex.X;
                points[i].Y = vertex.Y;
            }

            return points;
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IBasicPolyline basicPolyline))
                return;

            Point[] vertexPoints = GetVertexPoints(basicPolyline);
            Color color = ColorManager.FromDelphiColor(basicPolyline.GetState_Color());
            PenInfo penInfo = GetPenInfo(context, color, SchematicConstants.LineWidth[basicPolyline.GetState_LineWidth()]);
            // The dash style is set on the returned pen after GetPenInfo, not passed into it.
            penInfo.DashStyle = SchematicConstants.LineStyle[basicPolyline.GetState_LineStyle()];
            // The loop stops one short of the end because each pass joins point i to point i + 1.
            // Three points give two lines, and fewer than two points draw nothing.
            for (int i = 0; i < vertexPoints.Length - 1; i++)
            {
                DrawLine(context, penInfo, vertexPoints[i].X, vertexPoints[i].Y,
                    vertexPoints[i + 1].X, vertexPoints[i + 1].Y);
            }
        }

        public override void DrawGuideLines(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IBasicPolyline basicPolyline))
            {
                return;
            }

            Point[] vertexPoints = GetVertexPoints(basicPolyline);
            PenInfo guideLinePenInfo = GetGuideLinePenInfo(context, graphicalObject);
            for (int i = 0; i < vertexPoints.Length - 1; i++)
            {
                DrawLine(context, guideLinePenInfo, vertexPoints[i].X, vertexPoints[i].Y,
                    vertexPoints[i + 1].X, vertexPoints[i + 1].Y);
            }
        }
    }
}
