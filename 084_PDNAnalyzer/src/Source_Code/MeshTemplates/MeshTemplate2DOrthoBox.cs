/*
 * Turns a segment between two points into a flat rectangle in the z = 0 plane, padded by half the
 * width on every side, to draw a thick 2D line. Generate computes the padded extents from X and Y
 * only, ignoring Z. It pairs four corner vertices with a two-triangle index list that is built
 * once and kept in a static field.
 */
using PDNAnalyzer.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDNAnalyzer.Source_Code.MeshTemplates
{
    /// <summary>
    /// A standard quad, lying in XY plane. Positions are defined by 2D points.
    /// </summary>
    public static class MeshTemplate2DOrthoBox
    {
        /// <summary>
        /// Built on first use by CheckPrecalculatedIndexes; the same list object is then passed to
        /// every Mesh this class creates.
        /// </summary>
        private static List<List<int>> precalculatedIndexes;

        public static Mesh Generate(Vector3D fromPoint, Vector3D toPoint, double width)
        {
            // Example: from (0,0) to (10,0) with width 2 gives x from -1 to 11 and y from -1 to 1.
            double halfW = width * 0.5;
            double xMin = Math.Min(fromPoint.X, toPoint.X) - halfW;
            double xMax = Math.Max(fromPoint.X, toPoint.X) + halfW;
            double yMin = Math.Min(fromPoint.Y, toPoint.Y) - halfW;
            double yMax = Math.Max(fromPoint.Y, toPoint.Y) + halfW;

            //Box ogrinated
            List<Vector3D> vertices = new List<Vector3D>();
            vertices.Add(Vector3D.Vec3Create(xMin, yMin, 0));
            vertices.Add(Vector3D.Vec3Create(xMax, yMin, 0));
            vertices.Add(Vector3D.Vec3Create(xMax, yMax, 0));
            vertices.Add(Vector3D.Vec3Create(xMin, yMax, 0));

            CheckPrecalculatedIndexes();

            return new Mesh(vertices, precalculatedIndexes);
        }

        private static void CheckPrecalculatedIndexes()
        {
            if (precalculatedIndexes != null)
                return;
            precalculatedIndexes = new List<List<int>>(12);

            // Vertices run (xMin,yMin), (xMax,yMin), (xMax,yMax), (xMin,yMax), so the two
            // triangles share the diagonal from index 0 to index 2.
            AddQuad(precalculatedIndexes, 0, 1, 2, 3);
        }
        #region For internal use
        private static void AddQuad(List<List<int>> indexes, int ind0, int ind1, int ind2, int ind3)
        {
            AddTriangle(indexes, ind0, ind1, ind2);
            AddTriangle(indexes, ind0, ind2, ind3);
        }
        private static void AddTriangle(List<List<int>> indexes, int ind0, int ind1, int ind2)
        {
            indexes.Add(new List<int> { ind0, ind1, ind2 });
        }
        #endregion
    }
}
