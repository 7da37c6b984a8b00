/*
 * Wraps a polyline model and exposes its vertices as host TPoint values. The vertices are copied
 * once in the constructor, and AddVertex appends to both the model and that copy so their indexes
 * keep matching.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Rt_Comments.Interfaces;
using Melnotro.Comments.Contracts.Model;
using RtPoint = Basic.TPoint;

namespace Melnotro.Comments.ServerModule.Adapters
{
    class PolylineDrawingItemAdapter : DrawingItemAdapter<PolylineDrawingItem>, IPolylineDrawingItem
    {
        private readonly List<RtPoint> vertices;

        public PolylineDrawingItemAdapter(PolylineDrawingItem adaptedObject)
            : base(adaptedObject)
        {
            this.vertices = AdaptedObject.Vertices.Select(
                v => new RtPoint { X = v.X, Y = v.Y }).ToList();
        }

        public int GetVerticesCount()
        {
            return this.vertices.Count;
        }

        public RtPoint GetVertex(int index)
        {
            return this.vertices[index];
        }

        /// <summary>
        /// Changes that other code makes to the model's vertices after construction do not show up
        /// in this copy.
        /// </summary>
        public void AddVertex(RtPoint point)
        {
            this.AdaptedObject.AddVertex(new Point(point.X, point.Y));
            this.vertices.Add(point);
        }
    }
}
