/*
 * Scales coordinates about a fixed centre with separate X and Y factors, and corrects angles so
 * that mirrored shapes keep their orientation. Lengths scale by the absolute X factor alone.
 */
using System;
using System.Windows;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Scales about a centre point; a negative factor mirrors across that axis.
    /// </summary>
    public class ScaleTransform : IDrawTransform
    {
        private readonly double centerX;
        private readonly double centerY;
        private readonly double scaleX;
        private readonly double scaleY;

        public ScaleTransform(double centerX, double centerY, double scaleX, double scaleY)
        {
            this.centerX = centerX;
            this.centerY = centerY;
            this.scaleX = scaleX;
            this.scaleY = scaleY;
        }

        /// <summary>
        /// Uses |scaleX| only, so mirroring never gives a negative length, and ReverseZoom undoes
        /// ApplyZoom.
        /// </summary>
        public double ReverseZoom(double value) => value / Math.Abs(scaleX);

        public double ApplyZoom(double value) => value * Math.Abs(scaleX);

        public Point ApplyCoord(double x, double y)
        {
            ApplyCoordXY(ref x, ref y);
            return new Point(x, y);
        }

        public void ApplyCoordXY(ref double x, ref double y)
        {
            // Example: with centre 10 and scale 2, x 15 becomes 10 + 5 * 2 = 20; with scale -1, x
            // 15 mirrors to 5.
            x = centerX + (x - centerX) * scaleX;
            y = centerY + (y - centerY) * scaleY;
        }

        public Point ApplyCoord(Point point) => ApplyCoord(point.X, point.Y);

        /// <summary>
        /// Angles are in degrees. Mirroring in X maps 30 to 150, mirroring in Y maps 30 to -30, and
        /// mirroring in both maps 30 to -150.
        /// </summary>
        public void ApplyRotation(ref double angle)
        {
            if (scaleX < 0)
                angle = 180 - angle;
            if (scaleY < 0)
                angle = -angle;
        }

        // Mirroring across one axis turns an arc's direction, so its ends swap.
        public void ApplyArcRotation(ref double startAngle, ref double endAngle)
        {
            double start = startAngle, end = endAngle;
            ApplyRotation(ref start);
            ApplyRotation(ref end);
            // Swaps only when exactly one axis is mirrored; mirroring both is a half turn, which
            // keeps the arc's direction.
            var swap = (scaleX < 0) != (scaleY < 0);
            startAngle = swap ? end : start;
            endAngle = swap ? start : end;
        }
    }
}
