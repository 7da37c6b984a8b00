/*
 * Exposes a dimension's block name, block position and horizontal rotation. The block name is read
 * once in the constructor by opening the dimension's block record, so GetBlockName never goes back
 * to the database.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class DimensionWrapper : BaseEntityWrapper, IAcadDimension
    {
        readonly Dimension original;
        readonly string blockName;

        public DimensionWrapper(Dimension original) : base(original)
        {
            this.original = original;
            var block = original.DimBlockId.GetObject(OpenMode.ForRead) as BlockTableRecord;
            blockName = block.Name;
        }

        public string GetBlockName() => blockName;
        public double GetInsertClonePointX2() => original.DimBlockPosition.X;
        public double GetInsertClonePointY2() => original.DimBlockPosition.Y;
        /// <summary>
        /// HorizontalRotation is what gets reported as the rotation.
        /// </summary>
        public double GetRotation() => original.HorizontalRotation;
    }
}
