/*
 * Draws wires and buses. A wire is split into runs wherever compilation masking changes, and each
 * run is broken at cross-over points with small arcs. A pending segment is shown while an auto
 * wire is placed or an end point is edited, and a semi-transparent underline is added in a
 * separate group. DoDraw chooses between the auto-wire, end-point-editing and normal paths, then
 * draws the underline and the virtual parameters. GetWirePens and DrawPolyLine are virtual hooks.
 * Here all three pens are the same and only the line pen is used. Vertex indices on the wire are
 * one-based.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using Basic;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class WireDrawGraphObject : BasicPolyLineDrawGrpahObject
    {
        /// <summary>
        /// Returns one pen for all three outputs, so the hatch and conduit pens are the same as the
        /// line pen.
        /// </summary>
        protected virtual void GetWirePens(Melnotro.Sch.Painter.ISchPainterContext context,
            Color penColor,
            int penWidth,
            DashStyleInfo dash,
            out PenInfo linePen,
            out PenInfo hatchPen,
            out PenInfo conduitPen)
        {
            linePen = GetPenInfo(context, penColor, penWidth, dash);
            conduitPen = linePen;
            hatchPen = linePen;
        }

        /// <summary>
        /// Reads count consecutive vertices starting at the one-based index. The result is
        /// zero-based, so slot j holds wire vertex index + j.
        /// </summary>
        protected Point[] GetVertexRange(IWire wire, int index, int count)
        {
            Point[] points = new Point[count];
            wire.GetState_VerticesCount();
            for (int j = 0; j < count; j++)
            {
                TLocation vertex = wire.GetState_Vertex(index + j);
                points[j] = new Point(vertex.X, vertex.Y);
            }
            return points;
        }

        /// <summary>
        /// A compilation-masked segment gets a color derived from the area color. Any other segment
        /// keeps the wire's own color.
        /// </summary>
        private Color GetSegmentColor(
            Melnotro.Sch.Painter.ISchPainterContext context,
            IWire wire,
            int index,
            Color color,
            Color areaColor)
        {
            if (wire.GetState_CompilationMaskedSegment(index))
            {
                return ColorManager.GetCompilationMaskedColor(areaColor);
            }
            return color;
        }

        /// <summary>
        /// On a vertical or horizontal segment, this places two points offset either side of the
        /// cross-over center along the segment, ordered in the segment's direction. For example,
        /// segment (0,0) to (0,100) with center (0,50) and offset 10 gives (0,40) and (0,60). A
        /// diagonal segment returns its own end points. A zero-length segment has direction 0, so
        /// both points fall on the center's Y.
        /// </summary>
        protected void GetCrossOverPointsFromSegment(
            Point overCenter,
            Point vertex1,
            Point vertex2,
            out Point over1,
            out Point over2,
            int offset)
        {
            if (vertex1.X == vertex2.X)
            {
                int direction = Math.Sign(vertex2.Y - vertex1.Y);
                over1 = new Point(vertex1.X, overCenter.Y - offset * direction);
                over2 = new Point(vertex1.X, overCenter.Y + offset * direction);
            }
            else
            {
                if (vertex1.Y == vertex2.Y)
                {
                    int direction = Math.Sign(vertex2.X - vertex1.X);
                    over1 = new Point(overCenter.X - offset * direction, vertex1.Y);
                    over2 = new Point(overCenter.X + offset * direction, vertex1.Y);
                }
                else
                {
                    over1 = vertex1;
                    over2 = vertex2;
                }
            }
        }

        /// <summary>
        /// A vertical crossing draws an arc from 270 to 90, and a horizontal crossing draws one
        /// from 0 to 180, both with radius 300000. Diagonal points draw nothing.
        /// </summary>
        protected void DrawCrossOver(
            Melnotro.Sch.Painter.ISchPainterContext context,
            PenInfo pen,
            Point overCenter,
            Point over1,
            Point over2)
        {
            if (over1.X == over2.X)
            {
                DrawArc(context, pen, overCenter.X, overCenter.Y, 300000, 300000, 270f, 90f);
            }
            else
            {
                if (over1.Y == over2.Y)
                {
                    DrawArc(context, pen, overCenter.X, overCenter.Y, 300000, 300000, 0f, 180f);
                }
            }
        }

        /// <summary>
        /// Draws wire vertices start to stop, inclusive. Each run starts at a vertex. At each
        /// cross-over, the run ends at the near offset point and is drawn, the hump is drawn, and a
        /// new run starts at the far offset point. The last vertex closes the final run.
        /// </summary>
        protected virtual void DrawWireVertices(
            Melnotro.Sch.Painter.ISchPainterContext context,
            DrawObjectInfo drawObject,
            IWire wire,
            int start,
            int stop,
            Color color)
        {
            Dictionary<TSize, int> widths;
            // Bus and power objects take their width from BusLineWidth, while the cross-over arcs
            // below always use the plain LineWidth table.
            if (drawObject.ObjectId == TObjectId.eBus || drawObject.ObjectId == TObjectId.ePowerObject)
            {
                widths = SchematicConstants.BusLineWidth;
            }
            else
            {
                widths = SchematicConstants.LineWidth;
            }
            int lineWidth = widths[wire.GetState_LineWidth()];
            GetWirePens(context, color, lineWidth, SchematicConstants.LineStyle[wire.GetState_LineStyle()], out var linePen, out var hatchPen, out var conduitPen);
            int crossOverWidth = SchematicConstants.LineWidth[wire.GetState_LineWidth()];
            PenInfo crossOverPen = GetPenInfo(context, color, crossOverWidth);
            // Reads stop - start + 1 points, so vertices[i - start] is wire vertex i, and the
            // segment from i to i + 1 uses vertices[i - start + 1].
            Point[] vertices = GetVertexRange(wire, start, stop - start + 1);
            ICrossOversArray crossOversArray = wire.GetState_CrossOversArray();
            List<Point> points = new List<Point>();
            for (int i = start; i < stop; i++)
            {
                points.Add(vertices[i - start]);
                int crossOverCount = crossOversArray.GetState_SegmentCrossOverCount(i);
                // Cross-over indices are one-based within each segment.
                for (int j = 1; j <= crossOverCount; j++)
                {
                    Point crossOver = crossOversArray.GetState_SegmentCrossOverAt(i, j).ToPoint();
                    GetCrossOverPointsFromSegment(crossOver, vertices[i - start], vertices[i - start + 1], out var over, out var over2, 300000);
                    points.Add(over);
                    DrawPolyLine(context, points.ToArray(), linePen, hatchPen, conduitPen);
                    DrawCrossOver(context, crossOverPen, crossOver, over, over2);
                    points.Clear();
                    points.Add(over2);
                }
            }
            // For example, with start 1, stop 3 and no cross-overs, points collects vertices 1 and
            // 2 in the loop and 3 here, giving a single polyline.
            points.Add(vertices[vertices.Length - 1]);
            DrawPolyLine(context, points.ToArray(), linePen, hatchPen, conduitPen);
        }

        /// <summary>
        /// Splits the wire into runs with the same masking state. The boundary vertex is shared by
        /// both runs, so they stay joined. For example, with 4 vertices where indices 1 and 2 are
        /// unmasked and 3 and 4 are masked, i = 2 finds the change. Vertices 1 to 3 are drawn in
        /// the wire color, then 3 to 4 are drawn in the masked color.
        /// </summary>
        protected void DrawNormal(DrawObjectInfo graphicalObject, IWire wire, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            Color documentAreaColor = context.DrawProperties.DocumentAreaColor;
            Color color = ColorManager.FromDelphiColor(wire.GetState_Color());
            int count = wire.GetState_VerticesCount();
            if (count == 0)
            {
                return;
            }
            int first = 1;
            int last = 1;
            Color segmentColor = GetSegmentColor(context, wire, 1, color, documentAreaColor);
            for (int i = 1; i < count; i++)
            {
                if (wire.GetState_CompilationMaskedSegment(i) != wire.GetState_CompilationMaskedSegment(i + 1))
                {
                    last = i + 1;
                    DrawWireVertices(context, graphicalObject, wire, first, last, segmentColor);
                    first = last;
                    // The color of the next run is taken from its first vertex index.
                    segmentColor = GetSegmentColor(context, wire, last, color, documentAreaColor);
                }
            }
            last = count;
            DrawWireVertices(context, graphicalObject, wire, first, last, segmentColor);
        }

        /// <summary>
        /// The base implementation draws connected lines with the line pen and ignores the hatch
        /// and conduit pens.
        /// </summary>
        protected virtual void DrawPolyLine(
            Melnotro.Sch.Painter.ISchPainterContext context,
            Point[] points,
            PenInfo penLines,
            PenInfo hatchPen,
            PenInfo conduitPen)
        {
            DrawLines(context, penLines, points);
        }

        /// <summary>
        /// With two or fewer vertices, or in any other placement mode, this falls back to plain
        /// polyline drawing. In the 45 and 90 modes, vertices 1 to count - 2 are drawn with the
        /// wire pens. A zero-width line then joins them to vertex count - 1, and a dashed width-1
        /// line runs from there to the final vertex. Direct-line mode draws the same placed part
        /// and connector but no dashed segment.
        /// </summary>
        protected void DrawWireWithLookAhead(DrawObjectInfo obj, IWire wire, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            TLinePlaceMode placementMode = context.WireManager.GetState_PlacementMode();
            int count = wire.GetState_VerticesCount();
            if (count <= 2)
            {
                base.DoDraw(obj, context);
                return;
            }
            Color color = ColorManager.FromDelphiColor(wire.GetState_Color());
            int width = SchematicConstants.LineWidth[wire.GetState_LineWidth()];
            if (placementMode == TLinePlaceMode.eLine45 || placementMode == TLinePlaceMode.eLine45_2 || placementMode == TLinePlaceMode.eLine90 || placementMode == TLinePlaceMode.eLine90_2)
            {
                Point[] placed = GetVertexRange(wire, 1, count - 2);
                GetWirePens(context, color, width, SchematicConstants.LineStyle[wire.GetState_LineStyle()], out var linePen, out var hatchPen, out var conduitPen);
                DrawPolyLine(context, placed, linePen, hatchPen, conduitPen);
                Point[] lookAhead = GetVertexRange(wire, count - 1, 2);
                PenInfo connectPen = GetPenInfo(context, color, 0);
                DrawLine(context, connectPen, placed[placed.Length - 1].X, placed[placed.Length - 1].Y, lookAhead[0].X, lookAhead[0].Y);
                PenInfo lookAheadPen = GetPenInfo(context, color, 1, DashStyleInfo.Dash);
                DrawLine(context, lookAheadPen, lookAhead[0].X, lookAhead[0].Y, lookAhead[1].X, lookAhead[1].Y);
            }
            else if (placementMode == TLinePlaceMode.eDirect_Line)
            {
                Point[] placed = GetVertexRange(wire, 1, count - 2);
                GetWirePens(context, color, width, SchematicConstants.LineStyle[wire.GetState_LineStyle()], out var linePen2, out var hatchPen2, out var conduitPen2);
                DrawPolyLine(context, placed, linePen2, hatchPen2, conduitPen2);
                Point[] lastVertex = GetVertexRange(wire, count - 1, 1);
                PenInfo connectPen = GetPenInfo(context, color, 0);
                DrawLine(context, connectPen, placed[placed.Length - 1].X, placed[placed.Length - 1].Y, lastVertex[0].X, lastVertex[0].Y);
            }
            else
            {
                base.DoDraw(obj, context);
            }
        }

        /// <summary>
        /// Draws every vertex as one polyline with solid pens of the given thickness. The color
        /// passes through GetDrawingColorForObject with no document, then its alpha is replaced.
        /// </summary>
        protected void DrawUnderlined(
            Melnotro.Sch.Painter.ISchPainterContext context,
            DrawObjectInfo drawObject,
            IWire wire,
            Color color,
            int thickness)
        {
            Color underlineColor = DrawGraphObjectBase.GetDrawingColorForObject(drawObject, context, color, (ISchDocument)null);
            underlineColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, underlineColor);
            GetWirePens(context, underlineColor, thickness, DashStyleInfo.Solid, out var linePen, out var hatchPen, out var conduitPen);
            Point[] vertices = GetVertexRange(wire, 1, wire.GetState_VerticesCount());
            DrawPolyLine(context, vertices, linePen, hatchPen, conduitPen);
        }

        /// <summary>
        /// Uses the same gating as the bus-entry underline. The thickness is the larger of 500000
        /// and the line width plus 166666.
        /// </summary>
        private void DrawUnderLineWire(DrawObjectInfo drawObject, IWire wire, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            uint underlineColor = context.DrawProperties.OwnerDocument.Get_UnderlineColorForDrawing((IBasicContainer)wire);
            if (underlineColor == 0)
                return;

            if (context.TransparentBackGroup == null)
                return;

            string transparentBackId = drawObject.GetTransparentBackId(context);
            if (!context.Graphics.CreateOrFindEmptyGroup(context.TransparentBackGroup, transparentBackId, out var group))
                return;

            int thickness = Math.Max(500000, SchematicConstants.LineWidth[wire.GetState_LineWidth()] + 166666);
            DrawUnderlined(context.CloneWithNewGroup(group), drawObject, wire, ColorManager.FromDelphiColor(underlineColor), thickness);
        }

        /// <summary>
        /// Returns with nothing drawn when there is no owner document. An auto wire draws nothing
        /// for one vertex and a dotted line for two. For more vertices, it draws a solid line
        /// through vertices 1 to count - 1 and then a dotted line over the last two. For example, 4
        /// vertices give solid 1-2-3 and dotted 3-4. The single-vertex auto-wire case returns
        /// before the underline and virtual parameters are drawn.
        /// </summary>
        public override void DoDraw(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IWire wire))
            {
                return;
            }
            if (context.DrawProperties.OwnerDocument == null)
            {
                return;
            }
            int count = wire.GetState_VerticesCount();
            if (wire.GetState_AutoWire())
            {
                Color color = ColorManager.FromDelphiColor(wire.GetState_Color());
                int width = SchematicConstants.LineWidth[wire.GetState_LineWidth()];
                if (count == 1)
                {
                    return;
                }
                if (count != 2)
                {
                    Point[] placed = GetVertexRange(wire, 1, count - 1);
                    GetWirePens(context, color, width, SchematicConstants.LineStyle[wire.GetState_LineStyle()], out var linePen, out var hatchPen, out var conduitPen);
                    DrawPolyLine(context, placed, linePen, hatchPen, conduitPen);
                    Point[] pending = GetVertexRange(wire, count - 1, 2);
                    GetWirePens(context, color, width, DashStyleInfo.Dot, out linePen, out hatchPen, out conduitPen);
                    DrawPolyLine(context, pending, linePen, hatchPen, conduitPen);
                }
                else
                {
                    PenInfo penInfo = GetPenInfo(context, color, width, DashStyleInfo.Dot);
                    Point[] pending = GetVertexRange(wire, 1, 2);
                    DrawLine(context, penInfo, pending[0].X, pending[0].Y, pending[1].X, pending[1].Y);
                }
            }
            else if (count > 1)
            {
                if (wire.GetState_EditingEndPoint())
                {
                    DrawWireWithLookAhead(graphicalObject, wire, context);
                }
                else
                {
                    DrawNormal(graphicalObject, wire, context);
                }
            }
            DrawUnderLineWire(graphicalObject, wire, context);
            DrawGraphObjectBase.DrawVirtualParameters(wire as ISchVirtualParametersContainer, context);
        }

        /// <summary>
        /// Child objects are drawn only when the object has any. A null info gives false.
        /// </summary>
        protected override bool NeedDrawObjects(DrawObjectInfo grafObject)
        {
            if (grafObject == null)
            {
                return false;
            }
            return grafObject.DrawObj.ObjectsCount() > 0;
        }

        /// <summary>
        /// Left empty, so no hot spots are drawn for wires.
        /// </summary>
        public override void DrawHotSpots(IGraphicalObject graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
        }
    }
}
