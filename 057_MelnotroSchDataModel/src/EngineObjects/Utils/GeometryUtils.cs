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

		public static TCoordRect InflateRect(TCoordRect rect, int deltaX, int deltaY)
		{
			return new TCoordRect
			{
				Left = rect.Left - deltaX,
				Bottom = rect.Bottom - deltaY,
				Right = rect.Right + deltaX,
				Top = rect.Top + deltaY
			};
		}

		public static TCoordRect DeflateRect(TCoordRect rect, int deltaX, int deltaY)
		{
			return InflateRect(rect, -deltaX, -deltaY);
		}

		/// <summary>
		/// Edges count as inside.
		/// </summary>
		public static bool LocationInsideRect(rt_basic.TLocation location, TCoordRect rect)
		{
			return location.X >= rect.Left && location.X <= rect.Right
				&& location.Y >= rect.Bottom && location.Y <= rect.Top;
		}

		public static bool RectEnclosedInRect(TCoordRect inner, TCoordRect outer)
		{
			return inner.Left >= outer.Left && inner.Right <= outer.Right
				&& inner.Bottom >= outer.Bottom && inner.Top <= outer.Top;
		}

		public static bool LocationsEqual(rt_basic.TLocation first, rt_basic.TLocation second)
		{
			return first.X == second.X && first.Y == second.Y;
		}

		/// <summary>
		/// Equal within the tolerance along each axis.
		/// </summary>
		public static bool LocationsEqual(rt_basic.TLocation first, rt_basic.TLocation second, int tolerance)
		{
			return System.Math.Abs(first.X - second.X) <= tolerance && System.Math.Abs(first.Y - second.Y) <= tolerance;
		}

		/// <summary>
		/// Mirrors about the vertical axis through axisLocation; Y is kept.
		/// </summary>
		public static rt_basic.TLocation MirrorCoords(rt_basic.TLocation axisLocation, rt_basic.TLocation location)
		{
			return new rt_basic.TLocation { X = 2 * axisLocation.X - location.X, Y = location.Y };
		}

		/// <summary>
		/// Turns the location counter-clockwise about the centre by the given quarter turns; e.g.
		/// (1,0) about (0,0) by 90 degrees gives (0,1).
		/// </summary>
		public static rt_basic.TLocation RotateLocation(rt_basic.TLocation center, Rt_Schematic.TRotationBy90 rotateBy, rt_basic.TLocation location)
		{
			int dx = location.X - center.X;
			int dy = location.Y - center.Y;
			switch (rotateBy)
			{
				case Rt_Schematic.TRotationBy90.eRotate90:
					return new rt_basic.TLocation { X = center.X - dy, Y = center.Y + dx };
				case Rt_Schematic.TRotationBy90.eRotate180:
					return new rt_basic.TLocation { X = center.X - dx, Y = center.Y - dy };
				case Rt_Schematic.TRotationBy90.eRotate270:
					return new rt_basic.TLocation { X = center.X + dy, Y = center.Y - dx };
				default:
					return location;
			}
		}

		/// <summary>
		/// Orders the corners so the first is the lower left and the second the upper right.
		/// </summary>
		public static void ConvertToPositiveSlope(ref rt_basic.TLocation first, ref rt_basic.TLocation second)
		{
			if (first.X > second.X)
				CoordSwap(ref first.X, ref second.X);
			if (first.Y > second.Y)
				CoordSwap(ref first.Y, ref second.Y);
		}

		/// <summary>
		/// True when the location lies within tolerance plus half the width of the segment.
		/// </summary>
		public static bool HitLineSegment(rt_basic.TLocation location, rt_basic.TLocation start, rt_basic.TLocation end, int tolerance, int width)
		{
			double dx = (double)end.X - start.X;
			double dy = (double)end.Y - start.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, ((location.X - start.X) * dx + (location.Y - start.Y) * dy) / lengthSquared));
			double px = start.X + t * dx - location.X;
			double py = start.Y + t * dy - location.Y;
			return Math.Sqrt(px * px + py * py) <= tolerance + width / 2.0;
		}

		public static TCoordRect MyRectToCoordRect(Rt_Schematic.TMyRect rect)
		{
			return new TCoordRect { Left = rect.Left, Bottom = rect.Bottom, Right = rect.Right, Top = rect.Top };
		}

		/// <summary>
		/// Widens the rectangle about its centre to at least the given width and height.
		/// </summary>
		public static void ClipZoomRect(ref TCoordRect rect, int minWidth, int minHeight)
		{
			int width = rect.Right - rect.Left;
			if (width < minWidth)
			{
				rect.Left -= (minWidth - width) / 2;
				rect.Right = rect.Left + minWidth;
			}
			int height = rect.Top - rect.Bottom;
			if (height < minHeight)
			{
				rect.Bottom -= (minHeight - height) / 2;
				rect.Top = rect.Bottom + minHeight;
			}
		}

		/// <summary>
		/// Clips the zoom rectangle to the boundary, keeping it at least the margins wide and high
		/// where the boundary has room.
		/// </summary>
		public static void ClipZoomRectangleKeepInBoundary(ref TCoordRect zoomRect, TCoordRect boundary, int marginX, int marginY)
		{
			ClipZoomRect(ref zoomRect, marginX, marginY);
			if (zoomRect.Left < boundary.Left)
			{
				zoomRect.Right = Math.Min(boundary.Right, zoomRect.Right + boundary.Left - zoomRect.Left);
				zoomRect.Left = boundary.Left;
			}
			if (zoomRect.Right > boundary.Right)
			{
				zoomRect.Left = Math.Max(boundary.Left, zoomRect.Left - (zoomRect.Right - boundary.Right));
				zoomRect.Right = boundary.Right;
			}
			if (zoomRect.Bottom < boundary.Bottom)
			{
				zoomRect.Top = Math.Min(boundary.Top, zoomRect.Top + boundary.Bottom - zoomRect.Bottom);
				zoomRect.Bottom = boundary.Bottom;
			}
			if (zoomRect.Top > boundary.Top)
			{
				zoomRect.Bottom = Math.Max(boundary.Bottom, zoomRect.Bottom - (zoomRect.Top - boundary.Top));
				zoomRect.Top = boundary.Top;
			}
		}

		/// <summary>
		/// The side a pin of the given orientation sits on: a pin at 0 degrees points right.
		/// </summary>
		public static Rt_Schematic.TLeftRightSide Convert(Rt_Schematic.TRotationBy90 orientation)
		{
			switch (orientation)
			{
				case Rt_Schematic.TRotationBy90.eRotate90:
					return Rt_Schematic.TLeftRightSide.eTop;
				case Rt_Schematic.TRotationBy90.eRotate180:
					return Rt_Schematic.TLeftRightSide.eLeft;
				case Rt_Schematic.TRotationBy90.eRotate270:
					return Rt_Schematic.TLeftRightSide.eBottom;
				default:
					return Rt_Schematic.TLeftRightSide.eRight;
			}
		}

		/// <summary>
		/// Turns the side counter-clockwise by the given quarter turns: right, top, left, bottom.
		/// </summary>
		public static Rt_Schematic.TLeftRightSide Rotate(Rt_Schematic.TLeftRightSide side, Rt_Schematic.TRotationBy90 rotation)
		{
			for (int turn = 0; turn < (int)rotation; turn++)
				side = RotateBy90(side);
			return side;
		}

		/// <summary>
		/// Mirrors about a vertical axis: left and right swap, top and bottom stay.
		/// </summary>
		public static Rt_Schematic.TLeftRightSide Mirror(Rt_Schematic.TLeftRightSide side)
		{
			switch (side)
			{
				case Rt_Schematic.TLeftRightSide.eLeft:
					return Rt_Schematic.TLeftRightSide.eRight;
				case Rt_Schematic.TLeftRightSide.eRight:
					return Rt_Schematic.TLeftRightSide.eLeft;
				default:
					return side;
			}
		}

		/// <summary>
		/// The side and distance of an entry after its container of the given size turns
		/// counter-clockwise. The distance runs down from the top edge on the left and right sides
		/// and right from the left edge on the top and bottom sides. Example: a right entry 10 from
		/// the top of a 40 wide box turned by 90 degrees is a top entry 10 from the left.
		/// </summary>
		public static (Rt_Schematic.TLeftRightSide, int) RotateEntry(Rt_Schematic.TLeftRightSide side, int distanceFromTop,
			Rt_Schematic.TRotationBy90 rotation, int width, int height)
		{
			for (int turn = 0; turn < (int)rotation; turn++)
			{
				if (side == Rt_Schematic.TLeftRightSide.eTop || side == Rt_Schematic.TLeftRightSide.eBottom)
					distanceFromTop = width - distanceFromTop;
				side = RotateBy90(side);
				CoordSwap(ref width, ref height);
			}

			return (side, distanceFromTop);
		}

		private static Rt_Schematic.TLeftRightSide RotateBy90(Rt_Schematic.TLeftRightSide side)
		{
			switch (side)
			{
				case Rt_Schematic.TLeftRightSide.eRight:
					return Rt_Schematic.TLeftRightSide.eTop;
				case Rt_Schematic.TLeftRightSide.eTop:
					return Rt_Schematic.TLeftRightSide.eLeft;
				case Rt_Schematic.TLeftRightSide.eLeft:
					return Rt_Schematic.TLeftRightSide.eBottom;
				default:
					return Rt_Schematic.TLeftRightSide.eRight;
			}
		}

		/// <summary>
		/// The corner of a 90 degree line from first to second that leaves first horizontally.
		/// </summary>
		public static void BreakPntForLine90Start(rt_basic.TLocation first, rt_basic.TLocation second, ref rt_basic.TLocation breakPoint)
		{
			breakPoint = new rt_basic.TLocation { X = second.X, Y = first.Y };
		}

		/// <summary>
		/// The corner of a 90 degree line from first to second that arrives at second horizontally.
		/// </summary>
		public static void BreakPntForLine90End(rt_basic.TLocation first, rt_basic.TLocation second, ref rt_basic.TLocation breakPoint)
		{
			breakPoint = new rt_basic.TLocation { X = first.X, Y = second.Y };
		}

		/// <summary>
		/// The corner of a line from first to second that starts with the 45 degree leg.
		/// </summary>
		public static void BreakPntForLine45Start(rt_basic.TLocation first, rt_basic.TLocation second, ref rt_basic.TLocation breakPoint)
		{
			int diagonal = System.Math.Min(System.Math.Abs(second.X - first.X), System.Math.Abs(second.Y - first.Y));
			breakPoint = new rt_basic.TLocation
			{
				X = first.X + System.Math.Sign(second.X - first.X) * diagonal,
				Y = first.Y + System.Math.Sign(second.Y - first.Y) * diagonal
			};
		}

		/// <summary>
		/// The corner of a line from first to second that ends with the 45 degree leg.
		/// </summary>
		public static void BreakPntForLine45End(rt_basic.TLocation first, rt_basic.TLocation second, ref rt_basic.TLocation breakPoint)
		{
			int diagonal = System.Math.Min(System.Math.Abs(second.X - first.X), System.Math.Abs(second.Y - first.Y));
			breakPoint = new rt_basic.TLocation
			{
				X = second.X - System.Math.Sign(second.X - first.X) * diagonal,
				Y = second.Y - System.Math.Sign(second.Y - first.Y) * diagonal
			};
		}

		public static Rt_Schematic.TLeftRightSide Opposite(Rt_Schematic.TLeftRightSide side)
		{
			return Melnotro.Sch.DataModel.Utils.RtUtilEx.GetOppositeSide(side);
		}

		/// <summary>
		/// Distance from the point (x, y) to the segment (x1, y1)-(x2, y2): to its nearest end when
		/// the foot of the perpendicular falls outside it.
		/// </summary>
		public static double PointToLineDist(int x, int y, int x1, int y1, int x2, int y2)
		{
			double dx = x2 - x1;
			double dy = y2 - y1;
			double lengthSquared = dx * dx + dy * dy;
			double t = lengthSquared == 0 ? 0 : System.Math.Max(0, System.Math.Min(1, ((x - x1) * dx + (y - y1) * dy) / lengthSquared));
			double px = x1 + t * dx - x;
			double py = y1 + t * dy - y;
			return System.Math.Sqrt(px * px + py * py);
		}
	}
}
