/*
 * Paints a cross-sheet connector as a stem from its location, two nested chevrons and an optional
 * name, all placed by its 90-degree orientation. Draw first claims an empty geometry group keyed
 * by the object's unique identifier. It then hands a context bound to that group to the base Draw
 * and paints each child object into the same group. DoDraw produces the shapes and calls
 * DisplayName only when settings are not optimized. DrawGuideLines outlines only the bounds of
 * children that cannot be accessed.
 */
using System.Drawing;
using Melnotro.GeometryMaker;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
	public class CrossSheetConnectorDrawGraphObject : LabelDrawGraphObject
	{
		/// <summary>
		/// Places the name just past the outer chevron: the offset along the axis is 1400000 for r0
		/// and r180 and 1200000 for r90 and r270, plus a 500000 shift across it for the horizontal
		/// cases. Traced for r0 at location (0, 0), the anchor is (1400000, -500000) with bottom
		/// alignment. The text itself is always drawn unrotated, in the horizontal system font and
		/// the connector's color.
		/// </summary>
		private void DisplayName(ISchPainterContext context, SCHInterfaces.ICrossSheetConnector connector, Rt_Schematic.TRotationBy90 orientation, int x, int y)
		{
			TextAlignment value;
			switch (orientation)
			{
				case Rt_Schematic.TRotationBy90.r180:
					value = (TextAlignment.Right | TextAlignment.Bottom);
					x = x - 700000 - 700000;
					y = y - 500000;
					break;
				case Rt_Schematic.TRotationBy90.r90:
					value = (TextAlignment.Center | TextAlignment.Bottom);
					x = x;
					y = y + 700000 + 500000;
					break;
				case Rt_Schematic.TRotationBy90.r270:
					value = TextAlignment.Center;
					x = x;
					y = y - 700000 - 500000;
					break;
				default:
					value = TextAlignment.Bottom;
					x = x + 700000 + 700000;
					y = y - 500000;
					break;
			}
			FontInfo fontInfo = DrawGraphObjectBase.GetFontInfo(context, context.Settings.HorizontalSysFontId);
			Color labelDrawingColor = ColorManager.FromDelphiColor(connector.GetState_Color());
			this.DrawTextWithOverline(context, x, y, connector.GetState_DisplayString(), fontInfo, labelDrawingColor, value, Rt_Schematic.TRotationBy90.r0);
		}
		public override void Draw(DrawObjectInfo grafObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw)
		{
			string uniqueIdentifier = grafObject.GetUniqueIdentifier(context);
			IGeometryGroupContext geometryGroupContext;
			// Nothing at all is drawn when no empty group can be created or found for this
			// identifier.
			if (!context.Graphics.CreateOrFindEmptyGroup(context.DrawGroup, uniqueIdentifier, out geometryGroupContext))
			{
				return;
			}
			// Everything below draws into the cloned context, so the connector and its children
			// share one group.
			ISchPainterContext groupContext = context.CloneWithNewGroup(geometryGroupContext);
			base.Draw(grafObject, groupContext, allowHandles, allowGuideLines, ignoreEnableDraw);
			Rt_Schematic.ISch_BasicContainer basicContainer = grafObject.DrawObj as Rt_Schematic.ISch_BasicContainer;
			if (basicContainer == null)
			{
				return;
			}
			// Only direct children are visited, and only when the object is a basic container.
			DrawGraphObjectBase.IterateContainer(basicContainer, delegate (Rt_Schematic.ISch_BasicContainer x)
			{
				bool isMechLayerSwitch = false;
				SCHInterfaces.IGraphicalObject drawObj = x as SCHInterfaces.IGraphicalObject;
				// The object info is looked up with the outer context, but drawing goes to the
				// group context.
				DrawGraphObjectBase.Export_ToScreen_Show(groupContext, DrawObjectInfo.GetObjectInfo(context, drawObj), allowHandles, allowGuideLines, ignoreEnableDraw, isMechLayerSwitch, null);
			}, SchematicConstants.SpatialObjectsSet, Rt_Schematic.TIterationDepth.itChildren, false);
		}
		public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			SCHInterfaces.ICrossSheetConnector connector = graphicalObject.DrawObj as SCHInterfaces.ICrossSheetConnector;
			if (connector == null)
			{
				return;
			}
			rt_basic.TLocation state_Location = connector.GetState_Location();
			int x = state_Location.X;
			int y = state_Location.Y;
			Rt_Schematic.TCrossSheetConnectorStyle crossSheetConnectorStyle = connector.GetCrossSheetConnectorStyle();
			// Stem length is 700000 for the custom style and 200000 otherwise; each value ends
			// exactly at the tip of one of the chevrons drawn below.
			int length;
			if (crossSheetConnectorStyle == Rt_Schematic.TCrossSheetConnectorStyle.ccsCustom)
			{
				length = 700000;
			}
			else
			{
				length = 200000;
			}
			Rt_Schematic.TRotationBy90 state_Orientation = connector.GetState_Orientation();
			int x2;
			int y2;
			// (x2, y2) is the stem's far end, one length along the orientation: r0 grows +X, r90
			// +Y, r180 -X and r270 -Y.
			switch (state_Orientation)
			{
				case Rt_Schematic.TRotationBy90.r180:
					x2 = x - length;
					y2 = y;
					break;
				case Rt_Schematic.TRotationBy90.r90:
					x2 = x;
					y2 = y + length;
					break;
				case Rt_Schematic.TRotationBy90.r270:
					x2 = x;
					y2 = y - length;
					break;
				default:
					x2 = x + length;
					y2 = y;
					break;
			}
			// Length is reused as the signed chevron depth: +500000 for custom, -500000 otherwise,
			// which flips the direction the chevrons point.
			length = 500000;
			if (crossSheetConnectorStyle != Rt_Schematic.TCrossSheetConnectorStyle.ccsCustom)
			{
				length = -length;
			}
			PenInfo pen = this.GetPenInfo(context, connector.GetState_Color(), 100000, default(DashStyleInfo));
			// Each case draws two chevrons with arms spread 500000 to each side: one with its tip
			// 700000 from the location and one with its tip at 700000 + length. Traced for r0 with
			// the custom style, the tips are at x+700000 and x+1200000 and the arm ends at
			// x+200000 and x+700000, so both point away from the location. With other styles, the
			// tips are at x+700000 and x+200000, so both point back toward it.
			switch (state_Orientation)
			{
				case Rt_Schematic.TRotationBy90.r180:
					this.DrawLine(context, pen, x - 700000, y, x - 700000 + length, y - 500000);
					this.DrawLine(context, pen, x - 700000, y, x - 700000 + length, y + 500000);
					this.DrawLine(context, pen, x - 700000 - length, y, x - 700000, y - 500000);
					this.DrawLine(context, pen, x - 700000 - length, y, x - 700000, y + 500000);
					break;
				case Rt_Schematic.TRotationBy90.r90:
					this.DrawLine(context, pen, x, y + 700000, x - 500000, y + 700000 - length);
					this.DrawLine(context, pen, x, y + 700000, x + 500000, y + 700000 - length);
					this.DrawLine(context, pen, x, y + 700000 + length, x - 500000, y + 700000);
					this.DrawLine(context, pen, x, y + 700000 + length, x + 500000, y + 700000);
					break;
				case Rt_Schematic.TRotationBy90.r270:
					this.DrawLine(context, pen, x, y - 700000, x - 500000, y - 700000 + length);
					this.DrawLine(context, pen, x, y - 700000, x + 500000, y - 700000 + length);
					this.DrawLine(context, pen, x, y - 700000 - length, x - 500000, y - 700000);
					this.DrawLine(context, pen, x, y - 700000 - length, x + 500000, y - 700000);
					break;
				default:
					this.DrawLine(context, pen, x + 700000, y, x + 700000 - length, y - 500000);
					this.DrawLine(context, pen, x + 700000, y, x + 700000 - length, y + 500000);
					this.DrawLine(context, pen, x + 700000 + length, y, x + 700000, y - 500000);
					this.DrawLine(context, pen, x + 700000 + length, y, x + 700000, y + 500000);
					break;
			}
			// The name is skipped in optimized mode; the stem is drawn last in either case.
			if (!context.Settings.Optimized)
			{
				this.DisplayName(context, connector, state_Orientation, x, y);
			}
			this.DrawLine(context, pen, x, y, x2, y2);
		}
		/// <summary>
		/// Guide lines are a single rectangle around the bounds of children that cannot be
		/// accessed, drawn with the guide-line pen.
		/// </summary>
		public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			Rectangle nonAccessibleChildrenBounds = graphicalObject.NonAccessibleChildrenBounds;
			PenInfo guideLinePenInfo = this.GetGuideLinePenInfo(context, graphicalObject);
			base.DrawRectangle(context, guideLinePenInfo, nonAccessibleChildrenBounds);
		}
	}
}
