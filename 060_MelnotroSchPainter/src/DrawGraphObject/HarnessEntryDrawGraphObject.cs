/*
 * Paints a harness entry as a small filled dot at its location, with its display text beside the
 * dot. DoDraw chooses the text orientation and alignment from the entry's side. One of four bullet
 * routines then draws the dot and moves the text anchor through its ref arguments, so the anchor
 * is final only after that call. The dot and text share one color, which GetDrawingColorForObject
 * resolves from the entry's text and area colors.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using Rt_Schematic;
using SCHInterfaces; 

namespace Melnotro.Sch.Painter.DrawGraphObject
{
	public class HarnessEntryDrawGraphObject : BasicEntryDrawGraphObject
	{
		/// <summary>
		/// Anchors the text 500000 to the left of the dot and centres it on a band at least 1000000
		/// tall. With a text height of 800000, the anchor Y is location.Y - 500000; with 1400000,
		/// it is location.Y - 700000. The dot is filled and then outlined in the same color at size
		/// 100000.
		/// </summary>
		private void DrawBulletPointRight(ISchPainterContext context, Size size, Color color, Point location, ref int textx, ref int texty)
		{
			texty = location.Y - Math.Max(1000000, size.Height) / 2;
			textx = location.X - 500000;
			this.FillCircle(context, DrawGraphObjectBase.GetBrushInfo(context, color, false), location.X, location.Y, 100000);
			this.DrawCircle(context, this.GetPenInfo(context, color, 0, default(DashStyleInfo), 1f), location.X, location.Y, 100000);
		}
		/// <summary>
		/// Mirrors the right case: the anchor moves 500000 to the right, with the same vertical
		/// centring.
		/// </summary>
		private void DrawBulletPointLeft(ISchPainterContext context, Size size, Color color, Point location, ref int textx, ref int texty)
		{
			texty = location.Y - Math.Max(1000000, size.Height) / 2;
			textx = location.X + 500000;
			this.FillCircle(context, DrawGraphObjectBase.GetBrushInfo(context, color, false), location.X, location.Y, 100000);
			this.DrawCircle(context, this.GetPenInfo(context, color, 0, default(DashStyleInfo), 1f), location.X, location.Y, 100000);
		}
		/// <summary>
		/// For rotated text, the anchor Y is location.Y - 500000 and X shifts by half of
		/// max(1000000, text height); a height of 600000 therefore still shifts it by 500000.
		/// </summary>
		private void DrawBulletPointTop(ISchPainterContext context, Size size, Color color, Point location, ref int textx, ref int texty)
		{
			texty = location.Y - 500000;
			textx = location.X + Math.Max(1000000, size.Height) / 2;
			this.FillCircle(context, DrawGraphObjectBase.GetBrushInfo(context, color, false), location.X, location.Y, 100000);
			this.DrawCircle(context, this.GetPenInfo(context, color, 0, default(DashStyleInfo), 1f), location.X, location.Y, 100000);
		}
		/// <summary>
		/// Same as the top case, except that the anchor Y is location.Y + 500000.
		/// </summary>
		private void DrawBulletPointBottom(ISchPainterContext context, Size size, Color color, Point location, ref int textx, ref int texty)
		{
			texty = location.Y + 500000;
			textx = location.X + Math.Max(1000000, size.Height) / 2;
			this.FillCircle(context, DrawGraphObjectBase.GetBrushInfo(context, color, false), location.X, location.Y, 100000);
			this.DrawCircle(context, this.GetPenInfo(context, color, 0, default(DashStyleInfo), 1f), location.X, location.Y, 100000);
		}
		public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			SCHInterfaces.ISchHarnessEntry schHarnessEntry = graphicalObject.DrawObj as SCHInterfaces.ISchHarnessEntry;
			if (schHarnessEntry == null)
			{
				return;
			}
			TLeftRightSide state_Side = schHarnessEntry.GetState_Side();
			int state_TextFontID = schHarnessEntry.GetState_TextFontID();
			context.FontManager.IsFontVertical(state_TextFontID);
			TRotationBy90 orientation;
            // Left and right entries draw horizontal text, while top and bottom entries draw it
            // rotated by 90.
            if (state_Side == TLeftRightSide.sLeft || state_Side == TLeftRightSide.sRight)
			{
				orientation = TRotationBy90.r0;
			}
			else
			{
				orientation = TRotationBy90.r90;
			}
			FontInfo fontInfo = DrawGraphObjectBase.GetFontInfo(context, state_TextFontID);
			Point point = schHarnessEntry.GetState_Location().ToPoint();
			// These start at the entry location and are overwritten by the bullet routine; for a
			// side outside the four, the text is anchored on the entry itself.
			int x = point.X;
			int y = point.Y;
			TextAlignment alignment = TextAlignment.NoUpdateCp;
			string text = schHarnessEntry.GetState_DisplayString();
			Size stringSize = base.MeasureString(context, text, fontInfo, false);
			Color drawingColor = ColorManager.FromDelphiColor(schHarnessEntry.GetState_TextColor());
			Color colorForObject = DrawGraphObjectBase.GetDrawingColorForObject(graphicalObject, context, drawingColor, ColorManager.FromDelphiColor(schHarnessEntry.GetState_AreaColor()));
			// Right and top sides right-align the text, while left and bottom keep NoUpdateCp;
			// Bottom is OR-ed into every case in the final call.
			switch (state_Side)
			{
				case Rt_Schematic.TLeftRightSide.sRight:
					alignment = TextAlignment.Right;
					this.DrawBulletPointRight(context, stringSize, colorForObject, point, ref x, ref y);
					break;
				case Rt_Schematic.TLeftRightSide.sLeft:
					alignment = TextAlignment.NoUpdateCp;
					this.DrawBulletPointLeft(context, stringSize, colorForObject, point, ref x, ref y);
					break;
				case Rt_Schematic.TLeftRightSide.sTop:
					alignment = TextAlignment.Right;
					this.DrawBulletPointTop(context, stringSize, colorForObject, point, ref x, ref y);
					break;
				case Rt_Schematic.TLeftRightSide.sBottom:
					alignment = TextAlignment.NoUpdateCp;
					this.DrawBulletPointBottom(context, stringSize, colorForObject, point, ref x, ref y);
					break;
			}
			base.DrawTextWithOverline(context, x, y, text, fontInfo, colorForObject, alignment.Or(TextAlignment.Bottom), orientation);
		}
		public override void DrawHotSpots(IGraphicalObject graphicalObject, ISchPainterContext context)
		{
		}
	}
}
