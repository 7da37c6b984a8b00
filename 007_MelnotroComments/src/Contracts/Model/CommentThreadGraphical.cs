/*
 * Models the drawing items of graphical comments. A base item has a type, color, line size and
 * bounding area, and a polyline subclass adds an ordered list of vertices. Clone creates a new
 * item and fills it through CopyFrom. Each CopyFrom runs the base copy first, so a polyline clone
 * gets both the shared fields and its own vertices.
 */
using System.Collections.Generic;

namespace Melnotro.Comments.Contracts.Model
{
    public class DrawingItem : BaseCommentObject
    {
        public DrawingItem(Rt_Comments.Interfaces.TDrawingItemType itemType)
        {
            ItemType = itemType;
        }

        public Rt_Comments.Interfaces.TDrawingItemType ItemType { get; set; }

        public System.Drawing.Color Color { get; set; }

        public Rt_Comments.Interfaces.TDrawingLineSize LineSize { get; set; }

        public int AreaTop { get; set; }

        public int AreaLeft { get; set; }

        public int AreaBottom { get; set; }

        public int AreaRight { get; set; }

        public override void CopyFrom(BaseCommentObject source)
        {
            base.CopyFrom(source);

            // The cast throws InvalidCastException when source is not a DrawingItem.
            var i = (DrawingItem)source;

            ItemType = i.ItemType;
            Color = i.Color;
            LineSize = i.LineSize;
            AreaTop = i.AreaTop;
            AreaLeft = i.AreaLeft;
            AreaBottom = i.AreaBottom;
            AreaRight = i.AreaRight;
        }

        public override BaseCommentObject Clone()
        {
            // The constructor requires a type, so the current type is passed here and CopyFrom
            // sets it again.
            var result = new DrawingItem(ItemType);

            result.CopyFrom(this);

            return result;
        }
    }

    public class PolylineDrawingItem : DrawingItem
    {
        /// <summary>
        /// Readonly list, changed only by the constructor, AddVertex and CopyFrom; Vertices hands
        /// it out read-only.
        /// </summary>
        private readonly List<System.Drawing.Point> vertices = new List<System.Drawing.Point>();

        public PolylineDrawingItem()
            : base(Rt_Comments.Interfaces.TDrawingItemType.PolyLine)
        {
        }

        public PolylineDrawingItem(IEnumerable<System.Drawing.Point> vertices)
            : this()
        {
            this.vertices.AddRange(vertices);
        }

        public IReadOnlyList<System.Drawing.Point> Vertices => vertices;

        public void AddVertex(System.Drawing.Point point)
        {
            vertices.Add(point);
        }

        public override void CopyFrom(BaseCommentObject source)
        {
            base.CopyFrom(source);

            // Casting to the subclass means a plain DrawingItem source throws here, after the base
            // fields were already copied.
            var i = (PolylineDrawingItem)source;
            // Clearing first makes the copy replace the vertices instead of appending to them.
            // Point is a struct, so the copy holds its own values.
            vertices.Clear();
            vertices.AddRange(i.vertices);
        }

        public override BaseCommentObject Clone()
        {
            var result = new PolylineDrawingItem();

            result.CopyFrom(this);

            return result;
        }
    }
}
