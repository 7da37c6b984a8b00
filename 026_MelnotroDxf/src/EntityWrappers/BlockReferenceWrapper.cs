/*
 * Exposes a block reference's block name, insertion point, rotation and X/Y scale factors as plain
 * values; each getter reads the wrapped reference on every call.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;
using Melnotro.Dxf.EntityWrappers;

namespace Melnotro.Dxf.EntityWrappers
{
    public class BlockReferenceWrapper : BaseEntityWrapper, IAcadBlockReference
    {
        readonly BlockReference original;

        public BlockReferenceWrapper(BlockReference original) : base(original)
            => this.original = original;

        public double GetInsertionPointX() => original.Position.X;
        public double GetInsertionPointY() => original.Position.Y;
        public string GetName() => original.Name;
        public double GetRotation() => original.Rotation;
        /// <summary>
        /// Only the X and Y scale factors are exposed; the Z factor is not read here.
        /// </summary>
        public double GetXScaleFactor() => original.ScaleFactors.X;
        public double GetYScaleFactor() => original.ScaleFactors.Y;
    }
}
