using System;
using System.Drawing;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// A solid fill independent of the surface; the surface brushes are made on demand and cached.
    /// </summary>
    public class BrushInfo : IDisposable
    {
        private System.Drawing.Brush gdiBrush;
        private SolidColorBrush dxBrush;

        public BrushInfo(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }

        public void MakeTransparent(byte alpha)
        {
            Color = Color.FromArgb(alpha, Color);
            ClearCache();
        }

        public System.Drawing.Brush ToGdiBrush()
        {
            return gdiBrush ??= new SolidBrush(Color);
        }

        public SharpDX.Direct2D1.Brush ToDirectXBrush(RenderTarget target)
        {
            return dxBrush ??= new SolidColorBrush(target, new RawColor4(Color.R / 255f, Color.G / 255f, Color.B / 255f, Color.A / 255f));
        }

        public void ClearCache()
        {
            gdiBrush?.Dispose();
            gdiBrush = null;
            dxBrush?.Dispose();
            dxBrush = null;
        }

        public void Dispose()
        {
            ClearCache();
        }
    }
}
