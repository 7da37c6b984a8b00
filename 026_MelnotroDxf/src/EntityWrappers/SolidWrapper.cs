/*
 * Exposes a solid's corners by index. GetCoordCount always reports 4, even when the third and
 * fourth corners coincide.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class SolidWrapper : BaseEntityWrapper, IAcadSolid
    {
        readonly Solid original;

        public SolidWrapper(Solid original) : base(original) => this.original = original;

        public int GetCoordCount() => 4;
        public double GetCoordX(short argIndex) => original.GetPointAt(argIndex).X;
        public double GetCoordY(short argIndex) => original.GetPointAt(argIndex).Y;
    }
}
