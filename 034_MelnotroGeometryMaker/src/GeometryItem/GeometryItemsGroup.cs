using System;
using System.Collections.Generic;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// The items recorded for one drawing, drawn in the order they were added.
    /// </summary>
    public class GeometryItemsGroup : IDisposable
    {
        private readonly List<GeometryItemBase> items = new List<GeometryItemBase>();

        public GeometryItemsGroup(string groupId = null, GeometryItemsGroup parent = null)
        {
            GroupId = groupId;
            Parent = parent;
        }

        public string GroupId { get; }

        public GeometryItemsGroup Parent { get; }

        /// <summary>
        /// True when a group above this one, at any depth, has this id.
        /// </summary>
        public bool HasParent(string groupId)
        {
            for (var group = Parent; group != null; group = group.Parent)
                if (group.GroupId == groupId)
                    return true;
            return false;
        }

        public IReadOnlyList<GeometryItemBase> Items => items;

        public void AddItem(GeometryItemBase item)
        {
            items.Add(item);
        }

        /// <summary>
        /// The union of the items' device-space bounds; false when the group holds no item.
        /// </summary>
        public bool GetBounds(out RawRectangleF bounds)
        {
            bounds = default;
            for (var i = 0; i < items.Count; i++)
            {
                var b = items[i].Bounds;
                bounds = i == 0 ? b : new RawRectangleF(Math.Min(bounds.Left, b.Left), Math.Min(bounds.Top, b.Top), Math.Max(bounds.Right, b.Right), Math.Max(bounds.Bottom, b.Bottom));
            }
            return items.Count > 0;
        }

        /// <summary>
        /// Draws every item that meets the drawn rectangle, each inside the clip it was recorded
        /// with.
        /// </summary>
        public void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            foreach (var item in items)
            {
                var bounds = item.Bounds;
                if (bounds.Right < drawRect.Left || bounds.Left > drawRect.Right || bounds.Bottom < drawRect.Top || bounds.Top > drawRect.Bottom)
                    continue;
                if (item.Clip is RawRectangleF clip)
                {
                    using (graphics.PushClip(clip.Left, clip.Top, clip.Right, clip.Bottom))
                        item.Draw(graphics, drawRect, zoom);
                }
                else
                {
                    item.Draw(graphics, drawRect, zoom);
                }
            }
        }

        public void Dispose()
        {
            foreach (var item in items)
                item.Dispose();
            items.Clear();
        }
    }
}
