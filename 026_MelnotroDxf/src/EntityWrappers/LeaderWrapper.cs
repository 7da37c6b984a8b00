/*
 * Reads leader vertex coordinates by short index through VertexAt; no vertex count is exposed, so
 * callers must know the valid range.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class LeaderWrapper : BaseEntityWrapper, IAcadLeader
    {
        Leader original;

        public LeaderWrapper(Leader original) : base(original) => this.original = original;

        public double GetCoordX(short argIndex) => original.VertexAt(argIndex).X;
        public double GetCoordY(short argIndex) => original.VertexAt(argIndex).Y;
    }
}
