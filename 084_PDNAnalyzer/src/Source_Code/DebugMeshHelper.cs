/*
 * Turns result mesh triangles into wireframes for debugging. Each triangle edge becomes a thin
 * rectangle of the given width, an edge shared by several triangles is drawn once, and each wire
 * mesh keeps its source child's data, gets a forced color and is added to the board as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using PDNAnalyzer.Data;
using PDNAnalyzer.Data.Common;
using PDNAnalyzer.Data.Settings;
using PCB = Melnotro.PCB;

namespace PDNAnalyzer.Source_Code
{
    public static class DebugMeshHelper
    {
        public static void CreateMeshWires(IList<JsonResultChild> visibleChildren, VisualisationSettings settings, uint color, double linesWidth, PCB.IPCB_Board board)
        {
            foreach (var child in visibleChildren)
            {
                var wireChild = CreateMeshWire(child, settings, color, linesWidth);

                var json = wireChild.ToJsonString(settings);
                board.AddMesh(json);
            }
        }

        public static JsonResultChildSynthetic CreateMeshWire(JsonResultChild originalChild, VisualisationSettings settings, uint color, double linesWidth)
        {
            // Create mesh from edges
            var doubles = new HashSet<ulong>();
            var resultMesh = new Mesh();
            foreach (var patch in originalChild.Patches)
            {
                for (int helper_i = 0; helper_i < 3; helper_i++)
                {
                    // Patch indices are 1-based, so 1 is subtracted; % 3 closes the triangle with
                    // the edge from its third corner back to its first.
                    int i = patch[helper_i] - 1;
                    int j = patch[(helper_i + 1) % 3] - 1;
                    // The key ignores direction, so an edge shared by two triangles is drawn once.
                    var indexesHash = GetIndexesHash(i, j);
                    if (!doubles.Contains(indexesHash))
                    {
                        doubles.Add(indexesHash);

                        var v1_raw = originalChild.Vertices[i];
                        var v2_raw = originalChild.Vertices[j];
                        var v1 = Vector3D.Vec3Create(v1_raw);
                        var v2 = Vector3D.Vec3Create(v2_raw);

                        resultMesh.Add(MeshTools.CreateRectLineMesh(v1, v2, linesWidth));
                    }
                }
            }

            // The wire mesh takes the original child's data and is then given the forced color.
            var result = resultMesh.ToJsonResultChild(originalChild);
            result.ForcedColor = color;
            return result;
        }

        /// <summary>
        /// The smaller index goes in the low 32 bits and the larger in the high; e.g. (5,2) and
        /// (2,5) both give (5&lt;&lt;32)|2.
        /// </summary>
        private static ulong GetIndexesHash(int indexA, int indexB)
        {
            var first = (ulong) (indexA < indexB ? indexA : indexB);
            var second = (ulong)(indexA > indexB ? indexA : indexB);
            return (second << 32) | first;
        }
    }
}
