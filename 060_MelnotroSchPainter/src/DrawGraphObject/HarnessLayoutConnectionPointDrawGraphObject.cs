/*
 * Paints a harness layout connection point, chosen by its style, as a filled circle or a filled
 * square centred on its location. Any other style draws nothing, and neither shape is outlined.
 */
using Melnotro.Sch.Painter.Extensions;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
	internal class HarnessLayoutConnectionPointDrawGraphObject: LabelDrawGraphObject
	{
		public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			ISchHarnessLayoutConnectionPoint ConnectionPoint;
			if ((ConnectionPoint = (graphicalObject.DrawObj as ISchHarnessLayoutConnectionPoint)) == null)
			{
				return;
			}
			Rt_Schematic.THarnessLayoutConnectionPointStyle state_Style = ConnectionPoint.GetState_Style();
			rt_basic.TLocation state_Location = ConnectionPoint.GetState_Location();
			int x = state_Location.X;
			int y = state_Location.Y;
			switch (state_Style)
			{
				case Rt_Schematic.THarnessLayoutConnectionPointStyle.scCircle:
					this.DrawCircleConnectionPoint(context, ConnectionPoint, x, y);
					return;
				case Rt_Schematic.THarnessLayoutConnectionPointStyle.scRectangle:
					this.DrawSquareConnectionPoint(context, ConnectionPoint, x, y);
					return;
				default:
					return;
			}
		}
		/// <summary>
		/// Filled with the point's own color at size 300000 around the location.
		/// </summary>
		private void DrawCircleConnectionPoint(ISchPainterContext context, ISchHarnessLayoutConnectionPoint connectionPoint, int x, int y)
		{
			Melnotro.GeometryMaker.BrushInfo brushInfo = DrawGraphObjectBase.GetBrushInfo(context, connectionPoint.GetState_Color());
            this.FillCircle(context, brushInfo, x, y, 300000);
		}
		/// <summary>
		/// Passes coordinates 300000 to either side of the location on both axes.
		/// </summary>
		private void DrawSquareConnectionPoint(ISchPainterContext context, ISchHarnessLayoutConnectionPoint connectionPoint, int x, int y)
		{
			Melnotro.GeometryMaker.BrushInfo brushInfo = DrawGraphObjectBase.GetBrushInfo(context, connectionPoint.GetState_Color());
			this.FillRectangle(context, brushInfo, x - 300000, y - 300000, x + 300000, y + 300000);
		}
	}
}
