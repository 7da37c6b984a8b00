/*
 * Describes a fill as plain colours and points, and builds from it the GDI+ or Direct2D brush a
 * surface asks for, keeping each built brush until the fill changes. A solid fill holds only
 * Color. A gradient also holds EndColor and two points already taken through the draw transform.
 * MakeTransparent, ClearCache and Dispose all drop the cached brushes, so the next ToGdiBrush or
 * ToDirectXBrush call rebuilds them from the current values.
 */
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
        /// <summary>
        /// Built on the first ToGdiBrush call and reused until ClearCache sets it back to null.
        /// </summary>
        private System.Drawing.Brush gdiBrush;
        /// <summary>
        /// Built for the render target passed on the first ToDirectXBrush call; later calls return
        /// it whatever target they pass, until ClearCache.
        /// </summary>
        private SharpDX.Direct2D1.Brush dxBrush;

        public BrushInfo(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// A linear gradient from color at point1 to endColor at point2; the points are taken
        /// through the transform now, as the shapes it fills are.
        /// </summary>
        public BrushInfo(Color color, Color endColor, System.Windows.Point point1, System.Windows.Point point2, IDrawTransform transform)
        {
            Color = color;
            EndColor = endColor;
            StartPoint = transform.ApplyCoord(point1);
            EndPoint = transform.ApplyCoord(point2);
        }

        public Color Color { get; private set; }

        /// <summary>
        /// Set for a gradient brush only.
        /// </summary>
        public Color? EndColor { get; private set; }

        public System.Windows.Point StartPoint { get; }

        public System.Windows.Point EndPoint { get; }

        public void MakeTransparent(byte alpha)
        {
            // Keeps the RGB channels and replaces only alpha, so alpha 128 on opaque red gives
            // half-transparent red. The cache is cleared so that no built brush keeps the old
            // colour.
            Color = Color.FromArgb(alpha, Color);
            if (EndColor is Color endColor)
                EndColor = Color.FromArgb(alpha, endColor);
            ClearCache();
        }

        public System.Drawing.Brush ToGdiBrush()
        {
            // Equal start and end points give a gradient with no direction, so in that case the
            // GDI+ side falls back to a solid brush of the start colour.
            if (EndColor is Color endColor && StartPoint != EndPoint)
                return gdiBrush ??= new System.Drawing.Drawing2D.LinearGradientBrush(new PointF((float)StartPoint.X, (float)StartPoint.Y), new PointF((float)EndPoint.X, (float)EndPoint.Y), Color, endColor);
            return gdiBrush ??= new SolidBrush(Color);
        }

        public SharpDX.Direct2D1.Brush ToDirectXBrush(RenderTarget target)
        {
            // Stop 0 takes Color at StartPoint and stop 1 takes EndColor at EndPoint. The stop
            // collection is disposed once the brush has been created from it.
            if (dxBrush == null && EndColor is Color endColor)
            {
                var stops = new[] { new GradientStop { Color = ToRawColor(Color), Position = 0 }, new GradientStop { Color = ToRawColor(endColor), Position = 1 } };
                using (var collection = new GradientStopCollection(target, stops))
                {
                    dxBrush = new LinearGradientBrush(target, new LinearGradientBrushProperties { StartPoint = new RawVector2((float)StartPoint.X, (float)StartPoint.Y), EndPoint = new RawVector2((float)EndPoint.X, (float)EndPoint.Y) }, collection);
                }
            }
            // Reached for a solid fill; for a gradient it returns the brush built above.
            return dxBrush ??= new SolidColorBrush(target, ToRawColor(Color));
        }

        private static RawColor4 ToRawColor(Color color)
        {
            // Direct2D takes channels from 0 to 1, so each byte is divided by 255: 255 gives 1 and
            // 128 gives about 0.502.
            return new RawColor4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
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
