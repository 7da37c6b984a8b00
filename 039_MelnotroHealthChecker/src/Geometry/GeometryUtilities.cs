/*
 * Holds a shared distance constant and a mutable wrapper that stores a point in integer board
 * coordinates. The wrapper is built either from an existing coordinate point or from a
 * floating-point 2D point.
 */
namespace Melnotro.HealthChecker.Geometry
{
    public class GeometryUtilities
    {
        public const int MinDistanceForMCADInInternalCoords = 300;

        public class InterfacedCoordPoint
        {
            private RT_PCB.TCoordPoint point;
            public InterfacedCoordPoint(RT_PCB.TCoordPoint point)
            {
                this.point = point;
            }

            public InterfacedCoordPoint(RT_PolyShapeUtils_Interfaces.TPoint2D point)
            {
                // Scales by 10000 and truncates toward zero. For example, X = 1.25 gives 12500,
                // and X = -0.00009 gives 0.
                this.point.x = (int)(point.X * 10000);
                this.point.y = (int)(point.Y * 10000);
            }

            public RT_PCB.TCoordPoint Point
            {
                get
                {
                    return point;
                }
                set
                {
                    point = value;
                }
            }
        }
    }
}
