using System;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// One recorded drawing call, in the coordinates of the group that holds it, drawn again onto a
    /// surface whenever the view paints.
    /// </summary>
    public abstract class GeometryItemBase : IDisposable
    {
        /// <summary>
        /// The clip in effect when the item was recorded; null when there was none.
        /// </summary>
        public RawRectangleF? Clip { get; set; }

        public RawRectangleF Bounds
        {
            get
            {
                float x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                CalcBounds(ref x1, ref y1, ref x2, ref y2);
                return new RawRectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            }
        }

        public abstract void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom);

        public virtual void Dispose()
        {
            ClearCache();
        }

        public abstract void MakeTransparent(byte alpha);

        public abstract void ClearCache();

        protected abstract void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2);
    }
}
