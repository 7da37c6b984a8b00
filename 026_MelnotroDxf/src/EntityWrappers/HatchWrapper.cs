/*
 * Exposes a hatch's boundary loops as bulge vertex lists.
 */
using Melnotro.Dxf.Tools;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class HatchWrapper : BaseEntityWrapper, IAcadHatch
    {
        readonly Hatch original;

        public HatchWrapper(Hatch original) : base(original) => this.original = original;

        public int GetNumberOfLoops() => original.NumberOfLoops;
        /// <summary>
        /// Polyline loops keep their bulges. An edge loop becomes the start point of its first
        /// curve followed by each curve's end point, all with bulge 0, so arcs turn into straight
        /// chords. Three edges give four vertices, and a loop with no curves gives an empty list.
        /// </summary>
        public IBulgeVertexList GetLoop(int argIndex)
        {
            var loop = original.GetLoopAt(argIndex);

            if (loop.IsPolyline)
                return new BulgeVertexList(loop.Polyline);

            BulgeVertexCollection result = new BulgeVertexCollection();

            if (loop.Curves.Count > 0)
                result.Add(new BulgeVertex(loop.Curves[0].StartPoint, 0));
            for (int i = 0; i < loop.Curves.Count; i++)
                result.Add(new BulgeVertex(loop.Curves[i].EndPoint, 0));

            return new BulgeVertexList(result);
        }
    }
}
