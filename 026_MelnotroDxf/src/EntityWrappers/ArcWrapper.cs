/*
 * Exposes a Teigha arc's center, normal, radius and angles as plain doubles for the IAcadArc
 * interface; each getter reads the wrapped arc at call time, so nothing is cached and later edits
 * to the arc show through.
 */
using Melnotro.Dxf.Tools;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Melnotro.Dxf.EntityWrappers
{
    /// <summary>
    /// Wrapps Teigha Arc into <see cref="IAcadArc"/>
    /// </summary>
    public class ArcWrapper : CurveWrapper, IAcadArc
    {
        /// <summary>
        /// Same object passed to the base constructor, kept typed as Arc so the getters need no
        /// cast.
        /// </summary>
        readonly Arc original;

        public ArcWrapper(Arc original) : base(original) => this.original = original;

        public double GetCenterX() => original.Center.X;
        public double GetCenterY() => original.Center.Y;
        public double GetEndAngle() => original.EndAngle;
        public double GetNormalX() => original.Normal.X;
        public double GetNormalY() => original.Normal.Y;
        public double GetNormalZ() => original.Normal.Z;
        public double GetRadius() => original.Radius;
        public double GetStartAngle() => original.StartAngle;
    }
}
