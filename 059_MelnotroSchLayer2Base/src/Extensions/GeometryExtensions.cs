using System;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.Layer2Base.Extensions
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// True when the points are apart by no more than the tolerance along each axis.
        /// </summary>
        public static bool AreConnected(this Point point1, Point point2, int tolerance)
        {
            return Math.Abs(point1.X - point2.X) <= tolerance && Math.Abs(point1.Y - point2.Y) <= tolerance;
        }

        /// <summary>
        /// The square around the point with the given half-size.
        /// </summary>
        public static Box2 Extend(this Point point, int vector)
        {
            return new Box2(point.X - vector, point.Y - vector, point.X + vector, point.Y + vector);
        }

        public static TLocation ToLocation(this Point point)
        {
            return new TLocation { X = point.X, Y = point.Y };
        }

        public static Point ToPoint(this TLocation location)
        {
            return new Point(location.X, location.Y);
        }

        /// <summary>
        /// An entry on the left or right side points along the X axis.
        /// </summary>
        public static bool IsHorizontal(this TLeftRightSide side)
        {
            return side == TLeftRightSide.eLeft || side == TLeftRightSide.eRight;
        }

        public static bool IsVertical(this TLeftRightSide side)
        {
            return side == TLeftRightSide.eTop || side == TLeftRightSide.eBottom;
        }

        /// <summary>
        /// The three points lie on one line.
        /// </summary>
        public static bool AreCollinear(TLocation first, TLocation second, TLocation third)
        {
            return (long)(second.X - first.X) * (third.Y - first.Y) == (long)(second.Y - first.Y) * (third.X - first.X);
        }

        /// <summary>
        /// The rotation of a pin pointing to the side: a pin at 0 degrees points right.
        /// </summary>
        public static TRotationBy90 ToRotation(this TLeftRightSide side)
        {
            switch (side)
            {
                case TLeftRightSide.eTop:
                    return TRotationBy90.eRotate90;
                case TLeftRightSide.eLeft:
                    return TRotationBy90.eRotate180;
                case TLeftRightSide.eBottom:
                    return TRotationBy90.eRotate270;
                default:
                    return TRotationBy90.eRotate0;
            }
        }

        public static TLeftRightSide Opposite(this TLeftRightSide side)
        {
            switch (side)
            {
                case TLeftRightSide.eLeft:
                    return TLeftRightSide.eRight;
                case TLeftRightSide.eRight:
                    return TLeftRightSide.eLeft;
                case TLeftRightSide.eTop:
                    return TLeftRightSide.eBottom;
                default:
                    return TLeftRightSide.eTop;
            }
        }

        /// <summary>
        /// The orientation flag of a side.
        /// </summary>
        public static Orientations Convert(this TLeftRightSide side)
        {
            switch (side)
            {
                case TLeftRightSide.eLeft:
                    return Orientations.eLeft;
                case TLeftRightSide.eRight:
                    return Orientations.eRight;
                case TLeftRightSide.eTop:
                    return Orientations.eTop;
                default:
                    return Orientations.eBottom;
            }
        }

        public static bool IsHorizontal(this Orientations orientation)
        {
            return orientation != Orientations.eNone && (orientation & ~Orientations.eHorizontal) == 0;
        }

        public static bool IsVertical(this Orientations orientation)
        {
            return orientation != Orientations.eNone && (orientation & ~Orientations.eVertical) == 0;
        }

        /// <summary>
        /// Swaps left with right and top with bottom in every flag set, so eAny stays eAny.
        /// </summary>
        public static Orientations Opposite(this Orientations orientation)
        {
            var result = Orientations.eNone;
            foreach (var side in orientation.GetDirections())
            {
                result |= side.Opposite().Convert();
            }

            return result;
        }

        /// <summary>
        /// The sides whose flags are set, in the order left, right, top, bottom.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<TLeftRightSide> GetDirections(this Orientations orientation)
        {
            foreach (var side in new[] { TLeftRightSide.eLeft, TLeftRightSide.eRight, TLeftRightSide.eTop, TLeftRightSide.eBottom })
            {
                if (orientation.HasFlag(side.Convert()))
                {
                    yield return side;
                }
            }
        }

        /// <summary>
        /// The far end of the pin: its location moved by the pin length in the pin's direction
        /// (0 degrees points along +X, 90 along +Y).
        /// </summary>
        public static Point GetEndLocation(this Melnotro.Sch.Interfaces.Objects.ISchDataPin pin)
        {
            TLocation location = pin.GetLocation();
            int length = pin.GetPinLength();
            switch (pin.GetOrientation())
            {
                case TRotationBy90.eRotate90:
                    return new Point(location.X, location.Y + length);
                case TRotationBy90.eRotate180:
                    return new Point(location.X - length, location.Y);
                case TRotationBy90.eRotate270:
                    return new Point(location.X, location.Y - length);
                default:
                    return new Point(location.X + length, location.Y);
            }
        }
    }
}
