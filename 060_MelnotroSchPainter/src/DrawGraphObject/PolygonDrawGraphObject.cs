/*
 * Renders polygon objects and handles their vertex handles, error marking and hit testing. DoDraw
 * copies the 1-based vertices into a 0-based Point array, optionally fills it (semi-transparent
 * when requested), then outlines it; with two vertices it draws a single line instead. Handles are
 * drawn at every vertex, and the one or two vertices the polygon reports as selected get the
 * vertex-selected brush. HitTest runs only while the polygon is selected, and tells a vertex drag
 * apart from a move of the whole polygon before falling back to the base class.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class PolygonDrawGraphObject : ParametrizedGroupDrawGraphObject
    {
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            IPolygon polygon = graphicalObject.DrawObj as IPolygon;
            if (polygon == null)
                return;
            // The array is 0-based but the polygon's vertices are 1-based, hence the i+1 below.
            Point[] points = new Point[polygon.GetState_VerticesCount()];
            for (int i = 0; i < points.Length; i++)
            {
                TLocation point = polygon.GetState_Vertex(i+1);
                points[i].X = point.X;
                points[i].Y = point.Y;
            }

            Color color = ColorManager.FromDelphiColor(polygon.GetState_Color());
            PenInfo pen = GetPenInfo(context, color, SchematicConstants.LineWidth[polygon.GetState_LineWidth()]);
            pen.DashStyle = SchematicConstants.LineStyle[polygon.GetState_LineStyle()];
            // Three or more vertices form a closed shape, two draw a plain line, and zero or one
            // vertex draws nothing.
            if (points.Length > 2)
            {
                // The fill is painted before the outline so the border stays on top.
                if (polygon.GetState_IsSolid())
                {
                    Color fillColor = ColorManager.FromDelphiColor(polygon.GetState_AreaColor());
                    if (polygon.GetState_Transparent())
                        fillColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, fillColor);
                    BrushInfo backgroundBrush = GetBrushInfo(context, fillColor, false);
                    FillPolygon(context, backgroundBrush, points);
                }
                DrawPolygon(context, pen, points);
            } else if (points.Length == 2)
                DrawLine(context, pen, points[0].X, points[0].Y, points[1].X, points[1].Y);
        }

        /// <summary>
        /// Returns false for every polygon, whatever grafObject holds.
        /// </summary>
        protected override bool NeedDrawObjects(DrawObjectInfo grafObject) => false;

        /// <summary>
        /// Index 0 never counts as selected. A vertex matching either stored selected index is
        /// highlighted, and any other vertex takes the object's overall selection state.
        /// </summary>
        private SelectionState GetVertexSelectionState(ISchPainterContext context, DrawObjectInfo grafObject, IPolygon poly, int index)
        {
            if (index != 0 && index == poly.GetState_SelectedVertexIndex())
                return SelectionState.VerticesSelected;
            else if (index != 0 && index == poly.GetState_SelectedVertexIndex2())
                return SelectionState.VerticesSelected;
            else
                return GetSelectionState(context, grafObject);
        }

        public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            base.DrawGraphicalHandles(graphicalObject, context);
            if (!(graphicalObject.DrawObj is IPolygon polygon))
                return;

            PenInfo pen = GetGraphicalHandlePen(context);
            // Vertices run from 1 to count inclusive, one handle per vertex.
            for (int i = 1, count = polygon.GetState_VerticesCount(); i <= count; i++)
            {
                BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject, GetVertexSelectionState(context, graphicalObject, polygon, i));
                TLocation point = polygon.GetState_Vertex(i);
                DrawGraphicalHandle(context, new Point(point.X, point.Y), brush, pen);
            }
        }

        public override void DrawError(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            IPolygon polygon = graphicalObject.DrawObj as IPolygon;
            if (polygon == null)
                return;

            int count = polygon.GetState_VerticesCount();
            Color color = GetErrorColorForObject(graphicalObject, context);
            // Draws a zigzag along each edge from vertex i to i+1, so 4 vertices give 3 zigzags;
            // no zigzag is drawn from the last vertex back to the first.
            for (int i = 1; i < count; i++)
            {
                TLocation start = polygon.GetState_Vertex(i);
                TLocation end = polygon.GetState_Vertex(i + 1);
                DrawZigZag(context, start.X, start.Y, end.X, end.Y, color);
            }
        }

        public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
        {
            if (!(graphObject.DrawObj is IPolygon polygon))
            {
                return THitTestResult.THitTest_None;
            }

            if (polygon.GetState_Selection())
            {
                // hit test segment of polygon
                int hitSegment = polygon.GetState_HitSegment(new TLocation { X = x, Y = y }, 300000);

                int verticesCount = polygon.GetState_VerticesCount();
                // Only an index from 1 to count-1 names an edge with both endpoints present; any
                // other result falls through to the per-vertex handle scan.
                if (hitSegment > 0 && hitSegment < verticesCount)
                {
                    // determine selected vertexes
                    Point startLocation = polygon.GetState_Vertex(hitSegment).ToPoint();
                    Point endLocation = polygon.GetState_Vertex(hitSegment + 1).ToPoint();
                    Point hitLocation = new Point(x, y);

                    int segmentDistance = Utils.GetDistanceBetweenLocations(startLocation, endLocation);
                    int startDistance = Utils.GetDistanceBetweenLocations(hitLocation, startLocation);
                    int endDistance = Utils.GetDistanceBetweenLocations(hitLocation, endLocation);

                    // A hit within a tenth of the segment length from either end counts as
                    // grabbing that vertex. On a 1000-long segment, a hit 80 from the start (80 <
                    // 100) drags the vertex, while a hit at 500 moves the polygon. Segments
                    // shorter than 10 give a threshold of 0, so they always move.
                    if ((startDistance < segmentDistance / 10) || (endDistance < segmentDistance / 10))
                        return THitTestResult.THitTest_DragVertexHandle; // vertex is draged
                    else
                        return THitTestResult.THitTest_Moving;       // polygon can be moved
                }
                else
                {   // hit test vertexes of polygon
                    // When no edge was hit, each vertex handle is still checked so the corners
                    // stay draggable.
                    for (int index = 1; index <= verticesCount; index++)
                    {
                        Point point = polygon.GetState_Vertex(index).ToPoint();
                        if (context.Settings.IsPointOnHandle(point, x, y))
                            return THitTestResult.THitTest_DragVertexHandle;
                    }
                }
            }
            // Unselected polygons, and clicks that matched nothing above, are resolved by the base
            // class.
            return base.HitTest(context, graphObject, hitTester, x, y);
        }
    }
}
