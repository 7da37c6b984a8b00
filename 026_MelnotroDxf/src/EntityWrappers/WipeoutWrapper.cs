/*
 * Exposes a wipeout's boundary vertices through the raster image interface.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Melnotro.Dxf.EntityWrappers
{
    public class WipeoutWrapper : BaseEntityWrapper, IAcadRasterImage
    {
        Point3dCollection points;

        public WipeoutWrapper(Wipeout original) : base(original)
        {
            // Fetched once here; every later count and coordinate read uses this collection, not
            // the wipeout.
            points = original.GetVertices();
        }

        public int GetCoordCount() => points.Count;
        public double GetCoordX(short argIndex) => points[argIndex].X;
        public double GetCoordY(short argIndex) => points[argIndex].Y;
    }
}
