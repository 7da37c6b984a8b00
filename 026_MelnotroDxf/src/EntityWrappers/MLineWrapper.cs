/*
 * Exposes a multiline's vertex count and each vertex's X and Y by index; the Z coordinate of each
 * vertex is not exposed.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class MLineWrapper : BaseEntityWrapper, IAcadMLine
    {
        Mline original;

        public MLineWrapper(Mline original) : base(original) => this.original = original;

        public int GetCoordCount() => original.NumberOfVertices;
        public double GetCoordX(int argIndex) => original.VertexAt(argIndex).X;
        public double GetCoordY(int argIndex) => original.VertexAt(argIndex).Y;
    }
}
