/*
 * Paints a harness wire as an ordinary wire, then adds a small filled square at each end, turned
 * to follow the end segment. DoDraw runs the base wire drawing first, so the end squares are drawn
 * over the wire.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
	public class HarnessWireDrawGraphObject : WireDrawGraphObject
	{
		/// <summary>
		/// Matrix calls prepend by default, so the points are rotated first and translated second;
		/// the square turns about its own centre and is then moved to (x, y). A zero pen width
		/// falls back to the small line width before it is scaled by the small size coefficient.
		/// </summary>
		private void DrawLineShape(ISchPainterContext context, int x, int y, float angle, int penWidth, PenInfo pen)
		{
			int size = penWidth;
			if (size == 0)
			{
				size = SchematicConstants.LineWidth[Rt_Schematic.TSize.sSmall];
			}
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
			matrix.Translate((float)x, (float)y);
			matrix.Rotate(angle);
			size = SchematicConstants.LineShapeSizeCoefs[Rt_Schematic.TSize.sSmall] * size;
			// Integer math: for example, with size 5 the half-side is 7.
			int halfSide = (3 * size) / 2;
			// Five points, with the last repeating the first, close the square around the origin.
			Point[] points = new Point[]
			{
				new Point(halfSide, halfSide),
				new Point(-halfSide, halfSide),
				new Point(-halfSide, -halfSide),
				new Point(halfSide, -halfSide),
				new Point(halfSide, halfSide)
			};
			matrix.TransformPoints(points);
			this.FillPolygon(context, DrawGraphObjectBase.GetBrushInfo(context, pen.Color, true), points);
			base.DrawPolygon(context, pen, points);
		}
		private void DrawWireEnds(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessWire schHarnessWire;
			if ((schHarnessWire = (graphicalObject.DrawObj as SCHInterfaces.ISchHarnessWire)) == null)
			{
				return;
			}
			int state_VerticesCount = schHarnessWire.GetState_VerticesCount();
			// At least two vertices are needed, and the ends are skipped while an end point is
			// being edited.
			if (state_VerticesCount < 2 || schHarnessWire.GetState_EditingEndPoint())
			{
				return;
			}
			Color drawingColor = ColorManager.FromDelphiColor(schHarnessWire.GetState_Color());
			int state_LineWidth = SchematicConstants.LineWidth[schHarnessWire.GetState_LineWidth()];
			PenInfo action_pen = this.GetPenInfo(context, drawingColor, state_LineWidth, default(DashStyleInfo), 1f);
			// Vertices are indexed here from 1 through the count; the start square sits on vertex
			// 1, angled by the segment to vertex 2.
			Point point = schHarnessWire.GetState_Vertex(1).ToPoint();
			Point point2 = schHarnessWire.GetState_Vertex(2).ToPoint();
			float angleFromLocations = Utils.GetAngleFromLocations(point2, point);
			this.DrawLineShape(context, point.X, point.Y, angleFromLocations, state_LineWidth, action_pen);
			int lastVertexOffset = 0;
			// If the last two vertices coincide, the end segment has zero length, so the code
			// steps back one vertex. With 4 vertices where 3 equals 4, the angle comes from
			// vertices 2 to 3 and the square sits on vertex 3.
			if (Utils.LocationsEqual(schHarnessWire.GetState_Vertex(state_VerticesCount - 1), schHarnessWire.GetState_Vertex(state_VerticesCount)))
			{
				lastVertexOffset = 1;
			}
			point = schHarnessWire.GetState_Vertex(state_VerticesCount - lastVertexOffset - 1).ToPoint();
			point2 = schHarnessWire.GetState_Vertex(state_VerticesCount - lastVertexOffset).ToPoint();
			angleFromLocations = Utils.GetAngleFromLocations(point, point2);
			this.DrawLineShape(context, point2.X, point2.Y, angleFromLocations, state_LineWidth, action_pen);
		}
		public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			base.DoDraw(graphicalObject, context);
			this.DrawWireEnds(graphicalObject, context);
		}
	}
}
