/*
 * Turns a segment between two 3D points into a solid axis-aligned box, padded by half the width on
 * all three axes, used as a thick line segment. Generate lists eight corners in a fixed order. It
 * pairs them with a twelve-triangle index list that CheckPrecalculatedIndexes builds on first use,
 * keeps in a static field and passes to every returned Mesh.
 */
using PDNAnalyzer.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDNAnalyzer.Source_Code.MeshTemplates
{
    /// <summary>
    /// A standard rectagular box. Positions are defined by 3D points.
    /// </summary>
    public static class MeshTemplate3DOrthoBox
    {
        private static List<List<int>> precalculatedIndexes;

        public static Mesh Generate(Vector3D fromPoint, Vector3D toPoint, double width)
        {
            // Padding applies to every axis, so a segment along X still gets thickness in Y and Z:
            // (0,0,0) to (70,0,0) with width 4 gives x from -2 to 72 and y, z from -2 to 2. Two
            // equal points give a cube whose side is the width.
            double halfW = width * 0.5;
            double xMin = Math.Min(fromPoint.X, toPoint.X) - halfW;
            double xMax = Math.Max(fromPoint.X, toPoint.X) + halfW;
            double yMin = Math.Min(fromPoint.Y, toPoint.Y) - halfW;
            double yMax = Math.Max(fromPoint.Y, toPoint.Y) + halfW;
            double zMin = Math.Min(fromPoint.Z, toPoint.Z) - halfW;
            double zMax = Math.Max(fromPoint.Z, toPoint.Z) + halfW;

            //Box ogrinated
            List<Vector3D> vertices = new List<Vector3D>();
            // Indices 0 to 3 are the yMax face and 4 to 7 the yMin face, walking the same X/Z
            // corners in the same order, so indices i and i+4 differ only in Y; the face table
            // depends on this order.
            vertices.Add(Vector3D.Vec3Create(xMin, yMax, zMin));
            vertices.Add(Vector3D.Vec3Create(xMin, yMax, zMax));
            vertices.Add(Vector3D.Vec3Create(xMax, yMax, zMax));
            vertices.Add(Vector3D.Vec3Create(xMax, yMax, zMin));
            vertices.Add(Vector3D.Vec3Create(xMin, yMin, zMin));
            vertices.Add(Vector3D.Vec3Create(xMin, yMin, zMax));
            vertices.Add(Vector3D.Vec3Create(xMax, yMin, zMax));
            vertices.Add(Vector3D.Vec3Create(xMax, yMin, zMin));

            CheckPrecalculatedIndexes();

            return new Mesh(vertices, precalculatedIndexes);
        }

        private static void CheckPrecalculatedIndexes()
        {
            if (precalculatedIndexes != null)
                return;
            precalculatedIndexes = new List<List<int>>(12); //12 triangles

            // One quad per face in the order yMax, yMin, zMin, xMin, zMax, xMax, each split into
            // two triangles fanned from its first index.
            AddQuad(precalculatedIndexes, 0, 1, 2, 3);
            AddQuad(precalculatedIndexes, 4, 5, 6, 7);
            AddQuad(precalculatedIndexes, 0, 3, 7, 4);
            AddQuad(precalculatedIndexes, 0, 1, 5, 4);
            AddQuad(precalculatedIndexes, 1, 2, 6, 5);
            AddQuad(precalculatedIndexes, 3, 2, 6, 7);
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
