/*
 * Exposes a lightweight polyline's vertices by index (2D coordinates, bulge, start and end width),
 * plus the closed flag and vertex count.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Melnotro.Dxf.EntityWrappers
{
    public class LWPolylineWrapper : BaseEntityWrapper, IAcadLWPolyline
    {
        Polyline original;

        public LWPolylineWrapper(Polyline original) : base(original) => this.original = original;

        /// <summary>
        /// The bulge at index i describes the segment from vertex i to vertex i+1; 0 means a
        /// straight segment.
        /// </summary>
        public double GetBulge(int argIndex) => original.GetBulgeAt(argIndex);
        public bool GetClosed() => original.Closed;
        public int GetCoordCount() => original.NumberOfVertices;
        /// <summary>
        /// GetPoint2dAt gives coordinates in the polyline's own plane, not 3D world points.
        /// </summary>
        public double GetCoordX(int argIndex) => original.GetPoint2dAt(argIndex).X;
        public double GetCoordY(int argIndex) => original.GetPoint2dAt(argIndex).Y;
        public double GetEndWidth(int argIndex) => original.GetEndWidthAt(argIndex);
        public double GetStartWidth(int argIndex) => original.GetStartWidthAt(argIndex);
    }
}
