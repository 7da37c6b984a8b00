/*
 * Exposes an ellipse's center, axis vectors, radii, angles and parameters as doubles, reading the
 * wrapped ellipse on every call.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class EllipseWrapper : BaseEntityWrapper, IAcadEllipse
    {
        readonly Ellipse original;

        public EllipseWrapper(Ellipse original) : base(original) => this.original = original;

        public double GetCenterX() => original.Center.X;
        public double GetCenterY() => original.Center.Y;
        /// <summary>
        /// Angles and parameters are separate values. On a non-circular ellipse the start and end
        /// angles differ from the start and end parameters, so callers must pick the one their
        /// format expects.
        /// </summary>
        public double GetEndAngle() => original.EndAngle;
        public double GetEndParameter() => original.EndParam;
        public double GetMajorAxisX() => original.MajorAxis.X;
        public double GetMajorAxisY() => original.MajorAxis.Y;
        public double GetMajorRadius() => original.MajorRadius;
        public double GetMinorAxisX() => original.MinorAxis.X;
        public double GetMinorAxisY() => original.MinorAxis.Y;
        public double GetMinorRadius() => original.MinorRadius;
        public double GetNormalZ() => original.Normal.Z;
        /// <summary>
        /// Ratio of the minor radius to the major radius, for example 0.5 for radii 2 and 4.
        /// </summary>
        public double GetRadiusRatio() => original.RadiusRatio;
        public double GetStartAngle() => original.StartAngle;
        public double GetStartParameter() => original.StartParam;
    }
}
