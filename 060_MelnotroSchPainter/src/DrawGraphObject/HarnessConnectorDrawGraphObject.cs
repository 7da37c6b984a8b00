/*
 * Paints a harness connector as a translucent filled outline plus a brace of arcs and lines on the
 * side where its master entry sits. DoDraw picks one of four brace routines by side. Each routine
 * starts from the same left-side outline built by SetupPolyforHarnessConnector. For the right, top
 * and bottom sides, that outline is mirrored and/or rotated about the master entry, while the arcs
 * and lines are positioned separately for each side. The side also decides which mid-edge handle
 * is moved onto the master entry. HitTest checks that moved handle first and reports an
 * entry-position hit before falling back to the base test.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
	public class HarnessConnectorDrawGraphObject : RectangularGroupDrawGraphObject
	{
		/// <summary>
		/// Starts from the base handles and replaces only the mid-edge handle on the connector's
		/// side with the master entry location. Other handles, and objects that are not harness
		/// connectors, keep the base positions.
		/// </summary>
		protected override RectangularGroupDrawGraphObject.Handles PrepareGraphicalHandlesLocation(DrawObjectInfo graphicalObject)
		{
			RectangularGroupDrawGraphObject.Handles result = base.PrepareGraphicalHandlesLocation(graphicalObject);
			SCHInterfaces.ISchHarnessConnector schHarnessConnector = graphicalObject.DrawObj as SCHInterfaces.ISchHarnessConnector;
			if (schHarnessConnector == null)
			{
				return result;
			}
			Point point = schHarnessConnector.GetState_MasterEntryLocation().ToPoint();
			switch (schHarnessConnector.GetState_Side())
			{
				case TLeftRightSide.sLeft:
					result.LocationLeftMidY = point;
					break;
				case TLeftRightSide.sRight:
					result.LocationRightMidY = point;
					break;
				case TLeftRightSide.sTop:
					result.LocationMidXTop = point;
					break;
				case TLeftRightSide.sBottom:
					result.LocationMidXBottom = point;
					break;
			}
			return result;
		}
		/// <summary>
		/// Builds the brace outline for the left side, in connector coordinates anchored at the
		/// master entry. The other sides mirror and/or rotate this same array. The X and Y sizes
		/// are swapped into length and depth for vertical connectors. Point order is a closed contour: from
		/// the far edge across the top, the curl at arcRadius/4 out from the entry, then back along the
		/// bottom.
		/// </summary>
		private Point[] SetupPolyforHarnessConnector(SCHInterfaces.ISchHarnessConnector connector) {
			SCHInterfaces.ISchHarnessConnector schHarnessConnector = connector;
			TLocation location = schHarnessConnector.GetState_MasterEntryLocation();
			int arcRadius = schHarnessConnector.GetState_ArcRadius();
			int primaryPosition = schHarnessConnector.GetState_PrimaryConnectionPosition();
			bool isVertical = schHarnessConnector.IsVertical();
			int length = isVertical ? schHarnessConnector.GetState_YSize() : schHarnessConnector.GetState_XSize();
			int depth = isVertical ? schHarnessConnector.GetState_XSize() : schHarnessConnector.GetState_YSize();
			// Worked numbers: with arcRadius 800, the curl tip is at X+200 and the straight edges
			// run from X+1600 to X+length. The divisions truncate, so with arcRadius 10 the curl
			// tip is at X+2 and its neighbours at Y±3. With primaryPosition 3000 and depth 5000,
			// the top edge lies at Y+3000 and the bottom at Y-2000.
			return new Point[]
			{
				new Point(location.X + length, location.Y + primaryPosition),
				new Point(location.X + arcRadius * 2, location.Y + primaryPosition),
				new Point(location.X + arcRadius * 3 / 2, location.Y + primaryPosition - arcRadius / 8),
				new Point(location.X + arcRadius * 9 / 8, location.Y + primaryPosition - arcRadius / 2),
				new Point(location.X + arcRadius, location.Y + primaryPosition - arcRadius),
				new Point(location.X + arcRadius, location.Y + arcRadius * 3 / 4),
				new Point(location.X + arcRadius * 3 / 4, location.Y + arcRadius / 3),
				new Point(location.X + arcRadius / 4, location.Y),
				new Point(location.X + arcRadius * 3 / 4, location.Y - arcRadius / 3),
				new Point(location.X + arcRadius, location.Y - arcRadius * 3 / 4),
				new Point(location.X + arcRadius, location.Y + primaryPosition - depth + arcRadius),
				new Point(location.X + arcRadius * 9 / 8, location.Y + primaryPosition - depth + arcRadius / 2),
				new Point(location.X + arcRadius * 3 / 2, location.Y + primaryPosition - depth + arcRadius / 8),
				new Point(location.X + arcRadius * 2, location.Y + primaryPosition - depth),
				new Point(location.X + length, location.Y + primaryPosition - depth)
			};
		}

		/// <summary>
		/// Paints the fill and its thin outline first and the brace second, so the brace lines lie
		/// over the translucent area.
		/// </summary>
		private void DrawBraceLeft(SCHInterfaces.ISchHarnessConnector connector, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessConnector schHarnessConnector = connector;
			TLocation state_Location = schHarnessConnector.GetState_Location();
			TLocation state_MasterEntryLocation = schHarnessConnector.GetState_MasterEntryLocation();
			int arcRadius = schHarnessConnector.GetState_ArcRadius();
			int ySize = schHarnessConnector.GetState_YSize();
			Color color;
			// The highlight color is used only when the connector is both dimmed and has its brace
			// highlighted; any other combination uses the normal color.
			if (schHarnessConnector.GetState_Dimmed() && schHarnessConnector.GetState_HighlightBrace())
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_HighlightColor());
			}
			else
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_Color());
			}
			Color drawingColor = ColorManager.FromDelphiColor(connector.GetState_AreaColor());
			// The fill and the polygon's zero-width outline both use the area color with its alpha
			// replaced by SemiTransparentAlpha.
			Color action_color = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, drawingColor);
			PenInfo pen = this.GetPenInfo(context, action_color, 0, default(DashStyleInfo), 1f);
			Point[] points = this.SetupPolyforHarnessConnector(connector);
			this.FillPolygon(context, DrawGraphObjectBase.GetBrushInfo(context, action_color, false), points);
			base.DrawPolygon(context, pen, points);
			// The brace pen width is looked up in SheetSymbolLineWidth by the connector's line
			// width setting.
			pen = this.GetPenInfo(context, color, SchematicConstants.SheetSymbolLineWidth[schHarnessConnector.GetState_LineWidth()], default(DashStyleInfo), 1f);
			// Two arcs curl into the entry point, two more round off the ends, and two vertical
			// lines join them, leaving a gap of 2*arcRadius around the entry.
			base.DrawArc(context, pen, state_Location.X, state_MasterEntryLocation.Y - arcRadius, arcRadius, arcRadius, 0f, 90f);
			base.DrawArc(context, pen, state_Location.X, state_MasterEntryLocation.Y + arcRadius, arcRadius, arcRadius, 270f, 0f);
			base.DrawArc(context, pen, state_Location.X + arcRadius * 2, state_Location.Y - arcRadius, arcRadius, arcRadius, 90f, 180f);
			base.DrawArc(context, pen, state_Location.X + arcRadius * 2, state_Location.Y + arcRadius - ySize, arcRadius, arcRadius, 180f, 270f);
			// The upper line runs from Location.Y - arcRadius to entry Y + arcRadius, and the
			// lower from entry Y - arcRadius to Location.Y + arcRadius - ySize, where the bottom
			// end arc starts.
			base.DrawLine(context, pen, state_Location.X + arcRadius, state_Location.Y - arcRadius, state_Location.X + arcRadius, state_MasterEntryLocation.Y + arcRadius);
			base.DrawLine(context, pen, state_Location.X + arcRadius, state_MasterEntryLocation.Y - arcRadius, state_Location.X + arcRadius, state_Location.Y + arcRadius - ySize);
		}
		/// <summary>
		/// Reflects every point in place across the vertical line at x: each X becomes 2x - X, so
		/// with x = 100 a point at 130 moves to 70, and Y is untouched. The caller's array is
		/// modified directly.
		/// </summary>
		private void MirrorX(Point[] points, int x) {
			for (int i = 0; i < points.Length; i++) {
				points[i].X = x - (points[i].X - x);
			}
		}
		/// <summary>
		/// Follows the same steps as the left brace, with the outline mirrored about the master
		/// entry X. The arcs sit at Location.X + xSize with their angle ranges mirrored: 90-180 and
		/// 180-270 at the entry, 0-90 and 270-0 at the ends. The lines run at xSize - arcRadius.
		/// </summary>
		private void DrawBraceRight(SCHInterfaces.ISchHarnessConnector connector, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessConnector schHarnessConnector = connector;
			TLocation state_Location = schHarnessConnector.GetState_Location();
			TLocation state_MasterEntryLocation = schHarnessConnector.GetState_MasterEntryLocation();
			int arcRadius = schHarnessConnector.GetState_ArcRadius();
			int ySize = schHarnessConnector.GetState_YSize();
			int xSize = schHarnessConnector.GetState_XSize();
			Color color;
			if (schHarnessConnector.GetState_Dimmed() && schHarnessConnector.GetState_HighlightBrace())
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_HighlightColor());
			}
			else
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_Color());
			}
			Color drawingColor = ColorManager.FromDelphiColor(connector.GetState_AreaColor());
			Color action_color = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, drawingColor);
			PenInfo pen = this.GetPenInfo(context, action_color, 0, default(DashStyleInfo), 1f);
			Point[] points = this.SetupPolyforHarnessConnector(connector);
			this.MirrorX(points, state_MasterEntryLocation.X);
			this.FillPolygon(context, DrawGraphObjectBase.GetBrushInfo(context, action_color, false), points);
			base.DrawPolygon(context, pen, points);
			pen = this.GetPenInfo(context, color, SchematicConstants.SheetSymbolLineWidth[schHarnessConnector.GetState_LineWidth()], default(DashStyleInfo), 1f);
			base.DrawArc(context, pen, state_Location.X + xSize, state_MasterEntryLocation.Y - arcRadius, arcRadius, arcRadius, 90f, 180f);
			base.DrawArc(context, pen, state_Location.X + xSize, state_MasterEntryLocation.Y + arcRadius, arcRadius, arcRadius, 180f, 270f);
			base.DrawArc(context, pen, state_Location.X + xSize - arcRadius * 2, state_Location.Y - arcRadius, arcRadius, arcRadius, 0f, 90f);
			base.DrawArc(context, pen, state_Location.X + xSize - arcRadius * 2, state_Location.Y + arcRadius - ySize, arcRadius, arcRadius, 270f, 0f);
			base.DrawLine(context, pen, state_Location.X + xSize - arcRadius, state_Location.Y - arcRadius, state_Location.X + xSize - arcRadius, state_MasterEntryLocation.Y + arcRadius);
			base.DrawLine(context, pen, state_Location.X + xSize - arcRadius, state_MasterEntryLocation.Y - arcRadius, state_Location.X + xSize - arcRadius, state_Location.Y + arcRadius - ySize);
		}
		private void DrawBraceTop(SCHInterfaces.ISchHarnessConnector connector, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessConnector schHarnessConnector = connector;
			TLocation state_Location = schHarnessConnector.GetState_Location();
			TLocation state_MasterEntryLocation = schHarnessConnector.GetState_MasterEntryLocation();
			int arcRadius = schHarnessConnector.GetState_ArcRadius();
			int ySize = schHarnessConnector.GetState_YSize();
			int xSize = schHarnessConnector.GetState_XSize();

			Color color;
			if (schHarnessConnector.GetState_Dimmed() && schHarnessConnector.GetState_HighlightBrace())
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_HighlightColor());
			}
			else
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_Color());
			}
			Color drawingColor = ColorManager.FromDelphiColor(connector.GetState_AreaColor());
			Color action_color = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, drawingColor);
			PenInfo pen = this.GetPenInfo(context, action_color, 0, default(DashStyleInfo), 1f);
			Point[] points = this.SetupPolyforHarnessConnector(connector);
			// The rotation is applied before the mirror. A 270-degree rotation and a reflection do
			// not commute, so swapping the two steps would give a different outline.
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
			matrix.RotateAt(270, new PointF(state_MasterEntryLocation.X, state_MasterEntryLocation.Y));
			// TransformPoints overwrites the array with the rotated points, rounded to integers.
			matrix.TransformPoints(points);
			this.MirrorX(points, state_MasterEntryLocation.X);
			this.FillPolygon(context, DrawGraphObjectBase.GetBrushInfo(context, action_color, false), points);
			base.DrawPolygon(context, pen, points);
			pen = this.GetPenInfo(context, color, SchematicConstants.SheetSymbolLineWidth[schHarnessConnector.GetState_LineWidth()], default(DashStyleInfo), 1f);
			// The entry arcs sit one arcRadius either side of the entry X on Location.Y, and the
			// end arcs at Location.Y - 2*arcRadius. The brace lines run horizontally toward the
			// entry.
			base.DrawArc(context, pen, state_MasterEntryLocation.X - arcRadius, state_Location.Y, arcRadius, arcRadius, 270f, 0f);
			base.DrawArc(context, pen, state_MasterEntryLocation.X + arcRadius, state_Location.Y, arcRadius, arcRadius, 180f, 270f);
			base.DrawArc(context, pen, state_Location.X + arcRadius, state_Location.Y - arcRadius * 2, arcRadius, arcRadius, 90f, 180f);
			base.DrawArc(context, pen, state_Location.X + xSize - arcRadius, state_Location.Y - arcRadius * 2, arcRadius, arcRadius, 0f, 90f);
			base.DrawLine(context, pen, state_Location.X + arcRadius, state_Location.Y - arcRadius, state_MasterEntryLocation.X - arcRadius, state_Location.Y - arcRadius);
			base.DrawLine(context, pen, state_MasterEntryLocation.X + arcRadius, state_MasterEntryLocation.Y - arcRadius, state_Location.X + xSize - arcRadius, state_Location.Y - arcRadius);
		}
		private void DrawBraceBottom(SCHInterfaces.ISchHarnessConnector connector, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessConnector schHarnessConnector = connector;
			TLocation state_Location = schHarnessConnector.GetState_Location();
			TLocation state_MasterEntryLocation = schHarnessConnector.GetState_MasterEntryLocation();
			int arcRadius = schHarnessConnector.GetState_ArcRadius();
			int ySize = schHarnessConnector.GetState_YSize();
			int xSize = schHarnessConnector.GetState_XSize();
			Color color;
			if (schHarnessConnector.GetState_Dimmed() && schHarnessConnector.GetState_HighlightBrace())
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_HighlightColor());
			}
			else
			{
				color = ColorManager.FromDelphiColor(schHarnessConnector.GetState_Color());
			}
			Color drawingColor = ColorManager.FromDelphiColor(connector.GetState_AreaColor());
			Color action_color = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, drawingColor);
			PenInfo pen = this.GetPenInfo(context, action_color, 0, default(DashStyleInfo), 1f);
			Point[] points = this.SetupPolyforHarnessConnector(connector);

			// Only a 90-degree rotation about the entry is applied here, with no mirror.
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
			matrix.RotateAt(90, new PointF(state_MasterEntryLocation.X, state_MasterEntryLocation.Y));
			matrix.TransformPoints(points);
			this.FillPolygon(context, DrawGraphObjectBase.GetBrushInfo(context, action_color, false), points);
			base.DrawPolygon(context, pen, points);
			pen = this.GetPenInfo(context, color, SchematicConstants.SheetSymbolLineWidth[schHarnessConnector.GetState_LineWidth()], default(DashStyleInfo), 1f);
			// Unlike the top brace, every arc and line here is placed from the master entry's Y
			// rather than Location.Y. The entry arcs sit at entry Y, the end arcs at entry Y +
			// 2*arcRadius, and the lines at entry Y + arcRadius.
			base.DrawArc(context, pen, state_MasterEntryLocation.X - arcRadius, state_MasterEntryLocation.Y, arcRadius, arcRadius, 0f, 90f);
			base.DrawArc(context, pen, state_MasterEntryLocation.X + arcRadius, state_MasterEntryLocation.Y, arcRadius, arcRadius, 90f, 180f);
			base.DrawArc(context, pen, state_Location.X + arcRadius, state_MasterEntryLocation.Y + arcRadius * 2, arcRadius, arcRadius, 180f, 270f);
			base.DrawArc(context, pen, state_Location.X + xSize - arcRadius, state_MasterEntryLocation.Y + arcRadius * 2, arcRadius, arcRadius, 270f, 0f);
			base.DrawLine(context, pen, state_Location.X + arcRadius, state_MasterEntryLocation.Y + arcRadius, state_MasterEntryLocation.X - arcRadius, state_MasterEntryLocation.Y + arcRadius);
			base.DrawLine(context, pen, state_MasterEntryLocation.X + arcRadius, state_MasterEntryLocation.Y + arcRadius, state_Location.X + xSize - arcRadius, state_MasterEntryLocation.Y + arcRadius);
		}
		public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessConnector connector;
			if ((connector = (graphicalObject.DrawObj as SCHInterfaces.ISchHarnessConnector)) == null)
			{
				return;
			}
			// A side value other than the four listed draws nothing.
			switch (connector.GetState_Side())
			{
				case TLeftRightSide.sLeft:
					this.DrawBraceLeft(connector, context);
					break;
				case TLeftRightSide.sRight:
					this.DrawBraceRight(connector, context);
					break;
				case TLeftRightSide.sTop:
					this.DrawBraceTop(connector, context);
					break;
				case TLeftRightSide.sBottom:
					this.DrawBraceBottom(connector, context);
					break;
			}
		}
		public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
		{
			SCHInterfaces.ISchHarnessConnector schHarnessConnector;
			if ((schHarnessConnector = graphObject.DrawObj as SCHInterfaces.ISchHarnessConnector) == null)
			{
				// Objects that are not harness connectors count as inside, with no further test.
				return THitTestResult.htInside;
			}
			Point point = schHarnessConnector.GetState_MasterEntryLocation().ToPoint();
			RectangularGroupDrawGraphObject.Handles handles = this.PrepareGraphicalHandlesLocation(graphObject);
			
			// Only the handle on the connector's own side is tested for an entry hit; a miss falls
			// through to the base hit test.
			switch (schHarnessConnector.GetState_Side())
			{
				case TLeftRightSide.sLeft:
					if (context.Settings.IsPointOnHandle(handles.LocationLeftMidY, x, y))
					{
						return THitTestResult.htLeftVEntryPos;
					}
					break;
				case TLeftRightSide.sRight:
					if (context.Settings.IsPointOnHandle(handles.LocationRightMidY, x, y))
					{
						return THitTestResult.htRightEntryPos;
					}
					break;
				case TLeftRightSide.sTop:
					if (context.Settings.IsPointOnHandle(handles.LocationMidXTop, x, y))
					{
						return THitTestResult.htTopEntryPos;
					}
					break;
				case TLeftRightSide.sBottom:
					if (context.Settings.IsPointOnHandle(handles.LocationMidXBottom, x, y))
					{
						return THitTestResult.htBottomEntryPos;
					}
					break;
			}
			return base.HitTest(context, graphObject, hitTester, x, y);
		}
		/// <summary>
		/// Left empty, so no hot spots are drawn for harness connectors.
		/// </summary>
		public override void DrawHotSpots(IGraphicalObject graphicalObject, ISchPainterContext context)
		{
		}
	}
}
