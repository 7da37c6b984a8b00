/*
 * Integer geometry for 90-degree steps: a point is rotated about a centre by shifting it to the
 * origin, rotating and shifting back. A point is mirrored about a vertical line. Rotation enums
 * are combined or compared by treating their integer values modulo 4, with mirroring reversing the
 * direction of the turn.
 */
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Utils
{
  public static class CommandUtils
  {
    #region Public Methods

    public static Point RotatePoint(Point centerPoint, TRotationBy90 rotation, Point point)
    {
      // Zero rotation returns the same point and skips the shift.
      if (rotation == TRotationBy90.eRotate0)
      {
        return point;
      }

      Point rotated = RotatePoint(rotation, new Point(point.X - centerPoint.X, point.Y - centerPoint.Y));
      return new Point(rotated.X + centerPoint.X, rotated.Y + centerPoint.Y);
    }
    
    private static Point RotatePoint(TRotationBy90 rotation, Point point) 
    {
      int x = point.X;
      int y = point.Y;
      switch (rotation)
      {
        // (x, y) becomes (−y, x); for example, (1, 0) becomes (0, 1). eRotate270 is the reverse,
        // so (0, 1) becomes (1, 0). Any other value leaves the point unchanged.
        case TRotationBy90.eRotate90:
        {
          int temp = x;
          x = -y;
          y = temp;
          break;
        }
        case TRotationBy90.eRotate180:
          x = -x;
          y = -y;
          break;
        case TRotationBy90.eRotate270:
        {
          int temp = x;
          x = y;
          y = -temp;
          break;
        }
      }

      return new Point(x, y);
    }

    public static Point MirrorCoords(Point origin, Point point)
    {
      // Reflects X across the vertical line through origin.X and leaves Y as it is. For example,
      // with origin.X 10, point.X 13 becomes 7.
      int x = origin.X - (point.X - origin.X);
      int y = point.Y;
      return new Point(x, y);
    }

    public static TRotationBy90 MergeRotations(TRotationBy90 orientation, TRotationBy90 rotation, bool mirror)
    {
      // Mirroring subtracts the rotation instead of adding it. Adding 4 keeps the sum non-negative
      // before "& 3", since + binds tighter than &. For example, with values 1 and 3: not mirrored
      // gives (4+4)&3 = 0, mirrored gives (−2+4)&3 = 2.
      return (TRotationBy90)((mirror ? ((int)orientation - (int)rotation) : ((int)orientation + (int)rotation)) + 4 & 3);
    }

    public static TRotationBy90 RotationDifference(TRotationBy90 rotFrom, TRotationBy90 rotTo, bool mirror)
    {
      int difference = 4 + (int)rotTo - (int)rotFrom;
      difference &= 3;
      // An odd quarter-turn difference changes direction under mirroring. For example, from value
      // 1 to value 2 the difference is (4+2−1)&3 = 1, which becomes 3 when mirrored. Differences
      // of 0 and 2 stay as they are.
      if (mirror && (difference & 1) != 0)
      {
        difference = 4 - difference;
      }
      return (TRotationBy90)(difference & 3);
    }

    public static TRotationBy90 MirrorOrientation(TRotationBy90 orientation)
    {
      // Under mirroring, 0 and 180 swap, while 90 and 270 map to themselves.
      switch(orientation)
      {
        case TRotationBy90.eRotate0:
          return TRotationBy90.eRotate180;
        case TRotationBy90.eRotate180:
          return TRotationBy90.eRotate0;
        default:
          return orientation;
      }
    }

    #endregion
  }
}
