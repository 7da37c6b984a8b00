/*
 * Extension that snaps both coordinates of a point to the given grid and returns a new Point.
 */
using Melnotro.Sch.Base;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Utils
{
    public static class GeomUtils
    {
    	public static Point SnapToGrid(this Point point, int grid)
        {
            return new Point(point.X.SnapToGrid(grid), point.Y.SnapToGrid(grid));
        }
    }
}
