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
    }
}
