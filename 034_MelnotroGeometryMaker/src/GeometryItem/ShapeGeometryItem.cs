using System;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// An item drawn with a pen, a brush or both, and the surface cache of its last draw.
    /// </summary>
    public abstract class ShapeGeometryItem : GeometryItemBase
    {
        protected IDisposable CacheItem;

        protected ShapeGeometryItem(PenInfo pen, BrushInfo brush, IDrawTransform transform)
        {
            Pen = pen?.Transform(transform);
            Brush = brush;
        }

        public PenInfo Pen { get; }
        public BrushInfo Brush { get; }

        public override void MakeTransparent(byte alpha)
        {
            Pen?.MakeTransparent(alpha);
            Brush?.MakeTransparent(alpha);
        }

        public override void ClearCache()
        {
            Pen?.ClearCache();
            Brush?.ClearCache();
            CacheItem?.Dispose();
            CacheItem = null;
        }
    }
}
