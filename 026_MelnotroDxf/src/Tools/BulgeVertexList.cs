using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.Tools
{
    /// <summary>
    /// Exposes the vertices of a hatch loop, in order, through IBulgeVertexList.
    /// </summary>
    internal class BulgeVertexList : IBulgeVertexList
    {
        readonly BulgeVertexCollection original;

        public BulgeVertexList(BulgeVertexCollection original) => this.original = original;

        public int GetCount() => original.Count;
        public double GetX(int argIndex) => original[argIndex].Vertex.X;
        public double GetY(int argIndex) => original[argIndex].Vertex.Y;
        public double GetBulge(int argIndex) => original[argIndex].Bulge;
    }
}
