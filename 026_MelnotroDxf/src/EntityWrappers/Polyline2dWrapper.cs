/*
 * Exposes a 2D polyline whose vertices are separate database objects, reached by iterating their
 * ObjectIds.
 */
using RT_ExpImpDxf;
using System;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class Polyline2dWrapper : BaseEntityWrapper, IAcadPolyline
    {
        Polyline2d original;

        public Polyline2dWrapper(Polyline2d original) : base(original) => this.original = original;

        public bool GetClosed() => original.Closed;
        public double GetConstantWidth() => original.ConstantWidth;
        /// <summary>
        /// Counts by walking every vertex id, since no vertex count is read directly.
        /// </summary>
        public int GetCoordCount()
        {
            int coordCount = 0;
            foreach (var item in original)
                coordCount++;

            return coordCount;
        }

        public double GetCoordX(int argIndex) => ReadVertex(argIndex, v => v.Position.X);
        public double GetCoordY(int argIndex) => ReadVertex(argIndex, v => v.Position.Y);
        public double GetStartWidth(int argIndex) => ReadVertex(argIndex, v => v.StartWidth);
        public double GetBulge(int argIndex) => ReadVertex(argIndex, v => v.Bulge);

        /// <summary>
        /// Opens the vertex, extracts one value and disposes the vertex before returning, so no
        /// vertex stays open between calls.
        /// </summary>
        T ReadVertex<T>(int argIndex, Func<Vertex2d, T> read)
        {
            using (Vertex2d vertex = GetVertex(argIndex))
                return read(vertex);
        }

        /// <summary>
        /// Walks the ids from the start on each call, so reading all n vertices costs about n²/2
        /// steps. An index at or beyond the count, or a negative one, exhausts the loop and throws
        /// with the count, e.g. "Points count: 3; index: 5".
        /// </summary>
        Vertex2d GetVertex(int argIndex)
        {
            int currentIndex = 0;
            foreach (ObjectId item in original)
            {
                if (currentIndex == argIndex)
                    return item.GetObject(OpenMode.ForRead) as Vertex2d;

                currentIndex++;
            }

            throw new IndexOutOfRangeException($"Points count: {currentIndex}; index: {argIndex}");
        }
    }
}
