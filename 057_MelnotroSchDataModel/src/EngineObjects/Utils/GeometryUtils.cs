using System;
using Basic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	/// <summary>
	/// Coordinate helpers of the schematic engine.
	/// </summary>
	public static class GeometryUtils
	{
		public static void CoordSwap(ref int first, ref int second)
		{
			int temp = first;
			first = second;
			second = temp;
		}

		public static bool RectangleEqualRectangle(TCoordRect first, TCoordRect second)
		{
			return first.Left == second.Left && first.Bottom == second.Bottom
				&& first.Right == second.Right && first.Top == second.Top;
		}

		/// <summary>
		/// The smallest rectangle holding both.
		/// </summary>
		public static TCoordRect EnclosingRectangle(TCoordRect first, TCoordRect second)
		{
			return new TCoordRect
			{
				Left = Math.Min(first.Left, second.Left),
				Bottom = Math.Min(first.Bottom, second.Bottom),
				Right = Math.Max(first.Right, second.Right),
				Top = Math.Max(first.Top, second.Top)
			};
		}

		/// <summary>
		/// True when the rectangles overlap or share an edge; the corners of each may come in
		/// either order.
		/// </summary>
		public static bool RectTouchRect(TCoordRect first, TCoordRect second)
		{
			return Math.Min(first.Left, first.Right) <= Math.Max(second.Left, second.Right)
				&& Math.Min(second.Left, second.Right) <= Math.Max(first.Left, first.Right)
				&& Math.Min(first.Bottom, first.Top) <= Math.Max(second.Bottom, second.Top)
				&& Math.Min(second.Bottom, second.Top) <= Math.Max(first.Bottom, first.Top);
		}
	}
}
