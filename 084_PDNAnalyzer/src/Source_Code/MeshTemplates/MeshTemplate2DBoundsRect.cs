/*
 * Builds a mesh that marks the four corners of a bounding box with short L-shaped arms instead of
 * drawing the whole outline. Generate pairs each corner with one X arm and one Y arm pointing
 * inward along the box edges. It thickens every arm into a solid box through
 * MeshTemplate3DOrthoBox.Generate and adds all eight pieces into the one Mesh it returns.
 */
using PDNAnalyzer.Data.Common;
using System;
using System.Linq;

namespace PDNAnalyzer.Source_Code.MeshTemplates
{
    /// <summary>
    /// Creates corner marks of a bounding rectangle with specified line width
    /// </summary>
    public static class MeshTemplate2DBoundsRect
    {
        public const double DefLineLength = 70;

        public static Mesh Generate(BoundBox boundBox, double lineWidth)
        {
            // Arms are capped at 30% of the box side, so the two arms along one side cover at most
            // 60% of it: a side of 100 gives min(70, 30) = 30, and a side of 400 gives min(70,
            // 120) = 70.
            var defLength = Math.Min(MeshTemplate2DBoundsRect.DefLineLength, boundBox.DimensionX.Size * 0.3);
            var defLengthY = Math.Min(MeshTemplate2DBoundsRect.DefLineLength, boundBox.DimensionY.Size * 0.3);

            // Offsets of the arm length along Y and X, in both signs. Each corner picks the sign
            // that points its arms toward the box interior, for example +X and +Y at the min/min
            // corner.
            var newOffsetZip = Vector3D.Vec3Create(0, -defLengthY, 0);
            var newOffsetZim = Vector3D.Vec3Create(0, defLengthY, 0);
            var newOffsetXip = Vector3D.Vec3Create(defLength, 0, 0);
            var newOffsetXim = Vector3D.Vec3Create(-defLength, 0, 0);
            var vert000 = Vector3D.Vec3Create(boundBox.DimensionX.Min, boundBox.DimensionY.Min, boundBox.DimensionZ.Min);
            var vert110 = Vector3D.Vec3Create(boundBox.DimensionX.Max, boundBox.DimensionY.Min, boundBox.DimensionZ.Max);
            var vert011 = Vector3D.Vec3Create(boundBox.DimensionX.Max, boundBox.DimensionY.Max, boundBox.DimensionZ.Max);
            var vert101 = Vector3D.Vec3Create(boundBox.DimensionX.Min, boundBox.DimensionY.Max, boundBox.DimensionZ.Min);

            //Pairs of lines from each of 4 corners
            Mesh meshConcated = new Mesh();

            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert000, vert000.GetTranslated(newOffsetXip), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert000, vert000.GetTranslated(newOffsetZim), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert110, vert110.GetTranslated(newOffsetXim), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert110, vert110.GetTranslated(newOffsetZim), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert011, vert011.GetTranslated(newOffsetXim), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert011, vert011.GetTranslated(newOffsetZip), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert101, vert101.GetTranslated(newOffsetXip), lineWidth));
            meshConcated.Add(MeshTemplate3DOrthoBox.Generate(vert101, vert101.GetTranslated(newOffsetZip), lineWidth));

            return meshConcated;
        }
    }
}
