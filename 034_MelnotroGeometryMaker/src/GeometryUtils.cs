using System;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    public static class GeometryUtils
    {
        /// <summary>
        /// The angle in degrees brought into [0, 360).
        /// </summary>
        public static float NormalizeAngle(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        public static double Radian(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// The point of an ellipse at the given angle in degrees, counted counter-clockwise from the
        /// x axis on a surface whose y axis points down.
        /// </summary>
        public static RawVector2 GetRawVector2FromAngleForEllipse(float centerX, float centerY, float radiusX, float radiusY, float angle)
        {
            double radian = Radian(angle);
            return new RawVector2((float)(centerX + radiusX * Math.Cos(radian)), (float)(centerY - radiusY * Math.Sin(radian)));
        }

        /// <summary>
        /// The point at radius from the centre, angle degrees counter-clockwise from the X axis,
        /// in world coordinates (Y up).
        /// </summary>
        public static System.Drawing.Point GetPointFromAngle(int centerX, int centerY, int radius, float angle)
        {
            return GetPointFromAngleForEllipse(centerX, centerY, radius, radius, angle);
        }

        public static System.Drawing.Point GetPointFromAngleForEllipse(int centerX, int centerY, int radiusX, int radiusY, float angle)
        {
            var radians = Radian(angle);
            return new System.Drawing.Point(centerX + (int)Math.Round(radiusX * Math.Cos(radians)), centerY + (int)Math.Round(radiusY * Math.Sin(radians)));
        }

        public static double CalculateDistance(System.Drawing.Point point1, System.Drawing.Point point2)
        {
            return Math.Sqrt((double)(point2.X - point1.X) * (point2.X - point1.X) + (double)(point2.Y - point1.Y) * (point2.Y - point1.Y));
        }

        public static System.Drawing.Point CalculateCenter(System.Drawing.Point point1, System.Drawing.Point point2)
        {
            return new System.Drawing.Point((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
        }
    }
}
