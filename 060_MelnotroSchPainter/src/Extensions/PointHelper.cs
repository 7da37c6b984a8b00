/*
 * Extension methods that move, rotate or mirror schematic points in place, and that copy point
 * arrays into SharpDX RawVector2 or WPF Point arrays for drawing. The in-place methods write a new
 * Point back at each index, so the caller's own array or list changes and nothing is returned.
 */
namespace Melnotro.Sch.Painter.Extensions
{
    public static class PointHelper
    {
        public static void Offset(this System.Drawing.Point[] points, int offsetX, int offsetY)
        {
            for (int i = 0; i < points.Length; i++)
                points[i] = new System.Drawing.Point(points[i].X + offsetX, points[i].Y + offsetY);
        }

        /// <summary>
        /// A List indexer hands back a copy of the struct, so a new Point has to be stored at each
        /// index; changing X or Y on that copy would leave the list untouched.
        /// </summary>
        public static void PointListMoveBy(this System.Collections.Generic.List<System.Drawing.Point> points, int offsetX, int offsetY)
        {
            for (int i = 0; i < points.Count; i++)
                points[i] = new System.Drawing.Point(points[i].X + offsetX, points[i].Y + offsetY);
        }

        /// <summary>
        /// Turns each point in place about (centerX, centerY), counter-clockwise.
        /// </summary>
        public static void PointListRotate(this System.Collections.Generic.List<System.Drawing.Point> points, int centerX, int centerY, Rt_Schematic.TRotationBy90 rotation)
        {
            for (int i = 0; i < points.Count; i++)
                points[i] = points[i].PointRotatedAroundPoint(rotation, new System.Drawing.Point(centerX, centerY));
        }

        /// <summary>
        /// Mirrors each point in place across the vertical axis (X becomes -X).
        /// </summary>
        public static void PointListMirrorVert(this System.Collections.Generic.List<System.Drawing.Point> points)
        {
            // The mirror axis is always X = 0, so mirroring about any other vertical line needs an
            // offset before and after; for example (5, 2) becomes (-5, 2).
            for (int i = 0; i < points.Count; i++)
                points[i] = new System.Drawing.Point(-points[i].X, points[i].Y);
        }

        public static SharpDX.Mathematics.Interop.RawVector2[] ToRawVector2(this System.Drawing.Point[] points)
        {
            // Integer coordinates are widened to the float fields of RawVector2; an empty array
            // gives an empty result.
            var rawVectors = new SharpDX.Mathematics.Interop.RawVector2[points.Length];

            for (int i = 0; i < points.Length; ++i)
                rawVectors[i] = new SharpDX.Mathematics.Interop.RawVector2(points[i].X, points[i].Y);

            return rawVectors;
        }

        public static System.Windows.Point[] ToWindowsPoint(this System.Drawing.Point[] points)
        {
            var windowsPoints = new System.Windows.Point[points.Length];
            for (int i = 0; i < points.Length; i++)
                windowsPoints[i] = new System.Windows.Point(points[i].X, points[i].Y);
            return windowsPoints;
        }
    }
}
