/*
 * Describes a stroke as plain values and builds from it the GDI+ pen, or the Direct2D brush and
 * stroke properties, that a surface needs. Width is in drawing units. UpdateZoom works out
 * ZoomedWidth for the current zoom so the stroke never draws thinner than MinWidth on screen.
 * Every setter that changes the look clears the cache, so the next build uses the new values.
 * Transform makes a separate pen whose width has gone through a transform's zoom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// A pen independent of the surface: colour, width in drawing units, dash style, and the width
    /// below which it never shrinks on screen. The surface pens are made on demand and cached.
    /// </summary>
    public class PenInfo : IDisposable
    {
        private System.Drawing.Pen gdiPen;
        /// <summary>
        /// Direct2D strokes with a brush, and takes the width and stroke style at draw time, so
        /// only a colour brush is cached here. GetDirectXProperties builds the style anew on each
        /// call.
        /// </summary>
        private SolidColorBrush dxBrush;

        public PenInfo(Color color, double width, DashStyleInfo style, double minWidth)
        {
            Color = color;
            Width = width;
            DashStyle = style;
            MinWidth = minWidth;
            // Until UpdateZoom runs, the zoomed width equals the plain width.
            ZoomedWidth = (float)width;
        }

        public Color Color { get; private set; }
        public double Width { get; }
        private DashStyleInfo dashStyle;
        private System.Drawing.Drawing2D.LineJoin lineJoin = System.Drawing.Drawing2D.LineJoin.Round;

        public DashStyleInfo DashStyle
        {
            get => dashStyle;
            set
            {
                dashStyle = value;
                ClearCache();
            }
        }

        public System.Drawing.Drawing2D.LineJoin LineJoin
        {
            get => lineJoin;
            set
            {
                lineJoin = value;
                ClearCache();
            }
        }
        public double MinWidth { get; }

        /// <summary>
        /// The width to draw with at the last zoom: never thinner than MinWidth on screen.
        /// </summary>
        public float ZoomedWidth { get; private set; }

        public PenInfo Transform(IDrawTransform transform)
        {
            // Only Width goes through the zoom; MinWidth, colour, dash style and join are copied
            // as they are.
            return new PenInfo(Color, transform.ApplyZoom(Width), DashStyle, MinWidth) { LineJoin = LineJoin };
        }

        public void UpdateZoom(float zoom)
        {
            // MinWidth / zoom expresses MinWidth in drawing units. With Width 0.5, MinWidth 2 and
            // zoom 2, the result is max(0.5, 1) = 1, which the zoom brings back to 2 on screen. A
            // zoom of 0 or less uses Width alone.
            var width = (float)(zoom > 0 ? Math.Max(Width, MinWidth / zoom) : Width);
            // An unchanged width keeps the cached pen, so repeated draws at one zoom do not
            // rebuild it.
            if (width == ZoomedWidth)
                return;
            ZoomedWidth = width;
            ClearCache();
        }

        public void MakeTransparent(byte alpha)
        {
            Color = Color.FromArgb(alpha, Color);
            ClearCache();
        }

        public System.Drawing.Pen ToGDIPen()
        {
            if (gdiPen == null)
            {
                // The pen takes ZoomedWidth, so UpdateZoom has to run first for the current zoom
                // to apply.
                gdiPen = new System.Drawing.Pen(Color, ZoomedWidth)
                {
                    DashStyle = ToGdiDashStyle(DashStyle),
                    StartCap = LineCap.Round,
                    EndCap = LineCap.Round,
                    LineJoin = LineJoin
                };
            }
            return gdiPen;
        }

        public SharpDX.Direct2D1.Brush ToDirectXBrush(RenderTarget target)
        {
            // Tied to the first render target it was made for, until ClearCache.
            return dxBrush ??= new SolidColorBrush(target, new RawColor4(Color.R / 255f, Color.G / 255f, Color.B / 255f, Color.A / 255f));
        }

        public StrokeStyleProperties GetDirectXProperties()
        {
            // Any join other than Miter becomes Round here, while the GDI+ pen keeps the join as
            // it was set.
            return new StrokeStyleProperties
            {
                DashStyle = ToDirectXDashStyle(DashStyle),
                StartCap = CapStyle.Round,
                EndCap = CapStyle.Round,
                DashCap = CapStyle.Round,
                LineJoin = LineJoin == System.Drawing.Drawing2D.LineJoin.Miter ? SharpDX.Direct2D1.LineJoin.Miter : SharpDX.Direct2D1.LineJoin.Round,
                MiterLimit = 10
            };
        }

        public void ClearCache()
        {
            gdiPen?.Dispose();
            gdiPen = null;
            dxBrush?.Dispose();
            dxBrush = null;
        }

        public void Dispose()
        {
            ClearCache();
        }

        private static System.Drawing.Drawing2D.DashStyle ToGdiDashStyle(DashStyleInfo style)
        {
            // Solid, and any value outside the named cases, maps to Solid. The aliases share
            // values, so DashDot maps the same way as DashAndDot.
            switch (style)
            {
                case DashStyleInfo.Dash:
                    return System.Drawing.Drawing2D.DashStyle.Dash;
                case DashStyleInfo.Dot:
                    return System.Drawing.Drawing2D.DashStyle.Dot;
                case DashStyleInfo.DashAndDot:
                    return System.Drawing.Drawing2D.DashStyle.DashDot;
                case DashStyleInfo.DashAndTwoDots:
                    return System.Drawing.Drawing2D.DashStyle.DashDotDot;
                default:
                    return System.Drawing.Drawing2D.DashStyle.Solid;
            }
        }

        private static SharpDX.Direct2D1.DashStyle ToDirectXDashStyle(DashStyleInfo style)
        {
            switch (style)
            {
                case DashStyleInfo.Dash:
                    return SharpDX.Direct2D1.DashStyle.Dash;
                case DashStyleInfo.Dot:
                    return SharpDX.Direct2D1.DashStyle.Dot;
                case DashStyleInfo.DashAndDot:
                    return SharpDX.Direct2D1.DashStyle.DashDot;
                case DashStyleInfo.DashAndTwoDots:
                    return SharpDX.Direct2D1.DashStyle.DashDotDot;
                default:
                    return SharpDX.Direct2D1.DashStyle.Solid;
            }
        }
    }
}
