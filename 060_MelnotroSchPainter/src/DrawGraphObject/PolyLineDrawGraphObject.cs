/*
 * Draws the end decorations of a polyline (open or solid arrows, tails, circles or squares) on top
 * of whatever the base class draws. DoDraw reads color and width from the polyline, takes the
 * direction of the first and of the last segment, and passes each end vertex with its angle to
 * DrawLineShape. DrawLineShape builds each shape in a local frame with the line end at the origin,
 * then rotates and translates it onto the vertex before drawing through the inherited line,
 * polygon and circle helpers. Vertex indices on the polyline are 1-based.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Linq.Expressions;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class PolyLineDrawGraphObject : BasicPolyLineDrawGrpahObject
    {
        /// <summary>
        /// Shape size scales with the pen: lineWidthCoef is the pen width (or the medium width when
        /// it is 0) times the per-size coefficient, and halfShape is twice that. For example, with
        /// penWidth 10 and a coefficient of 2, lineWidthCoef is 20 and halfShape 40, so an eArrow
        /// runs from the tip at (0,0) back to x = -80 with wings at y = ±26 (80/3 in integer
        /// division). Any shape value not listed in the switch draws nothing.
        /// </summary>
        private void DrawLineShape(ISchPainterContext context, int x, int y, float angle, TLineShape shape, TSize shapeSize, TSize lineWidth, int penWidth, PenInfo pen)
        {
            int lineWidthCoef = penWidth;
            // A zero pen width would collapse every shape to a point, so the medium width is used
            // as the base instead.
            if (lineWidthCoef == 0)
                lineWidthCoef = SchematicConstants.LineWidth[TSize.eMedium];

            // Translate and Rotate both prepend by default, so each point is first rotated about
            // the local origin and then moved to (x, y).
            Matrix transformMatrix = new Matrix();
            transformMatrix.Translate(x, y);
            transformMatrix.Rotate(angle);

            lineWidthCoef = SchematicConstants.LineShapeSizeCoefs[shapeSize]*lineWidthCoef;
            int halfShape = 2*lineWidthCoef;

            Point[] pnts;
            switch (shape)
            {
                // Open V of two strokes meeting at the origin, with the arms trailing back along
                // -X.
                case TLineShape.eArrow:
                    pnts = new Point[]
                    {
                        new Point(-2*halfShape, 2*halfShape/3),
                        new Point(0, 0),
                        new Point(-2*halfShape, -2*halfShape/3),
                    };
                    transformMatrix.TransformPoints(pnts);
                    DrawLine(context, pen, pnts[0].X, pnts[0].Y, pnts[1].X, pnts[1].Y);
                    DrawLine(context, pen, pnts[1].X, pnts[1].Y, pnts[2].X, pnts[2].Y);
                    break;
                // Closed triangle whose first and last points are equal; the tip sits 1.5 *
                // lineWidthCoef beyond the vertex. It is filled first, then outlined, so the
                // outline stays visible over the fill.
                case TLineShape.eSolidArrow:
                    pnts = new Point[]
                    {
                        new Point(3*lineWidthCoef/2, 0),
                        new Point(-2*halfShape, 2*(halfShape+lineWidthCoef)/3),
                        new Point(-2*halfShape, -2*(halfShape+lineWidthCoef)/3),
                        new Point(3*lineWidthCoef/2, 0),
                    };
                    transformMatrix.TransformPoints(pnts);
                    FillPolygon(context, GetBrushInfo(context, pen.Color, true), pnts);
                    DrawPolygon(context, pen, pnts);
                    break;
                // Two nested chevrons with apexes at the origin and at -halfShape, each drawn as
                // two separate strokes from its apex.
                case TLineShape.eTail:
                    pnts = new Point[]
                    {
                        new Point(0, 0),
                        new Point(halfShape, halfShape/2),
                        new Point(halfShape, -halfShape/2),

                        new Point(-halfShape, 0),
                        new Point(0, halfShape/2),
                        new Point(0, -halfShape/2),
                    };
                    transformMatrix.TransformPoints(pnts);
                    DrawLine(context, pen, pnts[0].X, pnts[0].Y, pnts[1].X, pnts[1].Y);
                    DrawLine(context, pen, pnts[0].X, pnts[0].Y, pnts[2].X, pnts[2].Y);

                    DrawLine(context, pen, pnts[3].X, pnts[3].Y, pnts[4].X, pnts[4].Y);
                    DrawLine(context, pen, pnts[3].X, pnts[3].Y, pnts[5].X, pnts[5].Y);
                    break;
                // Seven-point closed outline, first and last points equal, forming a notched solid
                // tail; it is filled and then outlined like the solid arrow.
                case TLineShape.eSolidTail:
                    pnts = new Point[]
                    {
                        new Point(lineWidthCoef, 0),
                        new Point(halfShape + lineWidthCoef, (halfShape + lineWidthCoef)/2),
                        new Point(0, (halfShape + lineWidthCoef)/2),
                        new Point(-halfShape, 0),
                        new Point(0, -(halfShape + lineWidthCoef)/2),
                        new Point(halfShape + lineWidthCoef, -(halfShape + lineWidthCoef)/2),
                        new Point(lineWidthCoef, 0),
                    };
                    transformMatrix.TransformPoints(pnts);
                    FillPolygon(context, GetBrushInfo(context, pen.Color, true), pnts);
                    DrawPolygon(context, pen, pnts);
                    break;
                // A circle is unaffected by rotation, so it is drawn at the untransformed (x, y)
                // with lineWidthCoef as its size argument.
                case TLineShape.eCircle:
                    DrawColoredCircle(context, x, y, lineWidthCoef, pen, GetBrushInfo(context, pen.Color, true));
                    break;
                // Square with side 3 * lineWidthCoef centred on the vertex; it rotates with the
                // line, so it follows the line's direction.
                case TLineShape.eSquare:
                    pnts = new Point[]
                    {
                        new Point(3 * lineWidthCoef / 2, 3 * lineWidthCoef / 2),
                        new Point(-3 * lineWidthCoef / 2, 3 * lineWidthCoef / 2),
                        new Point(-3 * lineWidthCoef / 2, -3 * lineWidthCoef / 2),
                        new Point(3 * lineWidthCoef / 2, -3 * lineWidthCoef / 2),
                        new Point(3 * lineWidthCoef / 2, 3 * lineWidthCoef / 2),
                    };
                    transformMatrix.TransformPoints(pnts);
                    FillPolygon(context, GetBrushInfo(context, pen.Color, true), pnts);
                    DrawPolygon(context, pen, pnts);
                    break;
            }
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            // The base drawing runs first, so the end shapes are painted over it.
            base.DoDraw(graphicalObject, context);

            IPolyline polyline = graphicalObject.DrawObj as IPolyline;
            if (polyline == null)
                return;

            int verticesCount = polyline.GetState_VerticesCount();
            // An angle needs at least one segment, so polylines with fewer than two vertices get
            // no end shapes.
            if (verticesCount < 2)
                return;

            Color color = ColorManager.FromDelphiColor(polyline.GetState_Color());
            TSize lineWidth = polyline.GetState_LineWidth();
            int penWidth = SchematicConstants.LineWidth[lineWidth];
            PenInfo pen = GetPenInfo(context, color, penWidth);
            // The start shape is oriented by the first segment, vertices 1 and 2.
            Point startLinePoint = polyline.GetState_Vertex(1).ToPoint();
            Point endLinePoint = polyline.GetState_Vertex(2).ToPoint();
            // The arguments run from vertex 2 to vertex 1, the reverse of the end-shape call, so
            // both shapes are oriented the same way relative to their own outer end.
            float lineAngle = Utils.GetAngleFromLocations(endLinePoint, startLinePoint);
            DrawLineShape(context, startLinePoint.X, startLinePoint.Y, lineAngle, polyline.GetState_StartLineShape(), polyline.GetState_LineShapeSize(), lineWidth, penWidth, pen);

            int idx = 0;
            // In cases where polyline end on the same point(in VirtualWorldCoords) as a corner,
            // point with high index in local coords is located on tiny distance by X axis from point with lower index.
            // Two points that have in world coords
            // Point 1(X  =  -1.5690938898818182E+307, Y = -1793000) and 
            // Point 2(X = 30000, Y = -1793000), which is end of polyline,
            // are actually one point with distance ~1.56e+307 far from 0, where 
            // minimum precise number representation ~1e+-307
            if (Utils.LocationsEqual(polyline.GetState_Vertex(verticesCount - 1), polyline.GetState_Vertex(verticesCount)))
                idx = 1;
            // With idx 0 the last segment (n-1, n) is used. With idx 1 it shifts back one: for 4
            // vertices whose last two coincide, vertices 2 and 3 are used and the end shape is
            // placed at vertex 3.
            startLinePoint = polyline.GetState_Vertex(verticesCount - idx - 1).ToPoint();
            endLinePoint = polyline.GetState_Vertex(verticesCount - idx).ToPoint();
            lineAngle = Utils.GetAngleFromLocations(startLinePoint, endLinePoint);
            DrawLineShape(context, endLinePoint.X, endLinePoint.Y, lineAngle, polyline.GetState_EndLineShape(), polyline.GetState_LineShapeSize(), lineWidth, penWidth, pen);
        }
    }
}
