/*
 * Draws an image, or several pieces of it, into device rectangles held in an ImageGeometryCoords,
 * with an opacity from 0 to 1. The surface may leave an object in cacheItem, which ClearCache
 * disposes. The image itself is disposed on Dispose only when the item owns it. The bounds are the
 * box around all destinations.
 */
using System;
using System.Drawing;
using System.Linq;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// An image stretched into a rectangle, or parts of it into several; an owned image is disposed
    /// with the item.
    /// </summary>
    public class ImageGeometryItem : GeometryItemBase
    {
        private readonly Image image;
        private readonly ImageGeometryCoords coords;
        private float alpha;
        private readonly bool ownImage;
        /// <summary>
        /// Filled by the surface's DrawImage through the ref argument, and shared by every piece
        /// drawn.
        /// </summary>
        private IDisposable cacheItem;

        public ImageGeometryItem(Image image, double x1, double y1, double x2, double y2, double alpha, IDrawTransform transform, bool ownImage)
        {
            this.image = image;
            this.alpha = (float)alpha;
            this.ownImage = ownImage;
            coords = new ImageGeometryCoords();
            // Maps the whole image, from (0,0) to its pixel size, onto the one destination
            // rectangle.
            coords.Add(new RectangleD(0, 0, image.Width, image.Height), new RectangleD(x1, y1, x2, y2), transform);
        }

        public ImageGeometryItem(Bitmap image, ImageGeometryCoords coords, double alpha, bool ownImage)
        {
            this.image = image;
            this.coords = coords;
            this.alpha = (float)alpha;
            this.ownImage = ownImage;
        }

        public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            for (int i = 0; i < coords.Sources.Count; i++)
                graphics.DrawImage(image, coords.Sources[i], coords.Destinations[i], alpha, ref cacheItem);
        }

        public override void MakeTransparent(byte alpha)
        {
            // Turns the byte into an opacity: 255 gives 1 and 0 gives 0.
            this.alpha = alpha / 255f;
        }

        public override void ClearCache()
        {
            cacheItem?.Dispose();
            cacheItem = null;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (ownImage)
                image.Dispose();
        }

        protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
        {
            // LINQ Min and Max throw on an empty sequence, so this needs at least one destination.
            // The first constructor always adds one.
            x1 = coords.Destinations.Min(r => r.Left);
            y1 = coords.Destinations.Min(r => r.Top);
            x2 = coords.Destinations.Max(r => r.Right);
            y2 = coords.Destinations.Max(r => r.Bottom);
        }
    }
}
