/*
 * Maps world coordinates to device coordinates in one step, and lengths and angles to match.
 * Lengths scale by the zoom, and angles change sign because the Y flip mirrors every turn.
 */
using System.Windows;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Moves the origin to the given point, flips Y (world Y grows upwards, device Y downwards) and
    /// scales by the zoom.
    /// </summary>
    public class InvertYTransform : IDrawTransform
    {
        private readonly Point origin;
        private readonly double zoom;

        public InvertYTransform(Point origin, double zoom)
        {
            this.origin = origin;
            this.zoom = zoom;
        }

        public double ReverseZoom(double value) => value / zoom;

        public double ApplyZoom(double value) => value * zoom;

        public Point ApplyCoord(double x, double y)
        {
            ApplyCoordXY(ref x, ref y);
            return new Point(x, y);
        }

        public void ApplyCoordXY(ref double x, ref double y)
        {
            x = (x - origin.X) * zoom;
            // With origin (10, 20) and zoom 2, the world point (15, 5) maps to ((15-10)*2,
            // (20-5)*2) = (10, 30), so a lower world Y lands lower on screen.
            y = (origin.Y - y) * zoom;
        }

        public Point ApplyCoord(Point point) => ApplyCoord(point.X, point.Y);

        public void ApplyRotation(ref double angle)
        {
            angle = -angle;
        }

        public void ApplyArcRotation(ref double startAngle, ref double endAngle)
        {
            // Mirroring reverses the sweep, so the two ends swap as well as change sign: 30 to 90
            // becomes -90 to -30, which keeps start before end.
            var start = startAngle;
            startAngle = -endAngle;
            endAngle = -start;
        }
    }
}
