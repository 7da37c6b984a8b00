/*
 * Implements I2DGraphics by drawing directly onto a GDI+ Graphics created from a device context,
 * with the page unit set to pixels. PenInfo, BrushInfo and FontInfo values are converted to GDI+
 * objects on each call; the cacheItem parameters are accepted and not read. PushTransform and
 * PushClip save the current state on stacks and return a disposable that restores it, so nested
 * pushes must be disposed in reverse order. StartDraw, EndDraw, HandleResize, BeginGroup and
 * EndGroup have empty bodies here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Numerics;
using DX = SharpDX;
using GDI = System.Drawing;
using NLog;
using DrawImage = System.Drawing.Image;

namespace Melnotro.GeometryMaker
{
    public class GdiGraphics : I2DGraphics
    {
        readonly Graphics graphics;
        protected Matrix Transform => graphics.Transform;
        /// <summary>
        /// Matrices saved by PushTransform; the returned disposables restore them last-in,
        /// first-out.
        /// </summary>
        Stack<Matrix> transforms = new Stack<Matrix>();
        /// <summary>
        /// Clip regions saved by PushClip, restored in the same last-in, first-out way.
        /// </summary>
        Stack<GDI.Region> clips = new Stack<GDI.Region>();
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GdiGraphics(IntPtr dc)
        {
            this.graphics = Graphics.FromHdc(dc);
            // Pixel page units let coordinates and the Pixel-unit fonts from FontInfo map directly
            // to device pixels under an identity transform.
            this.graphics.PageUnit = GraphicsUnit.Pixel;
        }

        public bool? ForcedAntiAliasing { get; set; }

        /// <summary>
        /// GDI+ takes the bounding box's top-left corner and a sweep angle, so the center is
        /// shifted by half the size and the sweep is the negated normalized difference of the start
        /// and end angles. Example: center (50,40) with size 20×10 gives the box (40,35,20,10).
        /// </summary>
        public void DrawArc(PenInfo pen, float centerX, float centerY, float width, float height, float startAngle, float endAngle, ref IDisposable cacheItem)
        {
            try
            {
                graphics.DrawArc(pen.ToGDIPen(), centerX - width / 2, centerY - height / 2, width, height, startAngle, -GeometryUtils.NormalizeAngle(startAngle - endAngle));
            }
            catch (OutOfMemoryException oe)
            {
                Logger.Error(oe, $"pen: {pen.ToGDIPen()} x: {centerX - width / 2} y: {centerY - height / 2} width: {width} height: {height} startAngle: {startAngle} sweepAngle: {-GeometryUtils.NormalizeAngle(startAngle - endAngle)}");
            }
        }

        public void DrawEllipse(PenInfo pen, float x, float y, float width, float height)
        {
            graphics.DrawEllipse(pen.ToGDIPen(), x, y, width, height);
        }

        public void DrawImage(GDI.Image image, float x, float y, float width, float height, float alpha, ref IDisposable cacheItem)
        {           
            // Only an alpha of exactly 1 draws directly; any other value goes through the color
            // matrix.
            if (alpha == 1)
                graphics.DrawImage(image, x, y, width, height);
            else
            {
                // Converts the destination to edge form and uses the whole image as the source, so
                // both overloads share DrawTransparentImage.
                var dest = new DX.Mathematics.Interop.RawRectangleF(x, y, x + width, y + height);
                var size = image.Size;
                var src = new DX.Mathematics.Interop.RawRectangleF(0, 0, size.Width, size.Height);
                DrawTransparentImage(image, src, dest, alpha);
            }
        }

        public void DrawImage(DrawImage image, DX.Mathematics.Interop.RawRectangleF source, DX.Mathematics.Interop.RawRectangleF dest, float alpha, ref IDisposable cacheItem)
        {
            if (alpha == 1)
                graphics.DrawImage(image, RawRectangleFHelper.ToRectangle(dest), RawRectangleFHelper.ToRectangle(source), GDI.GraphicsUnit.Pixel);
            else DrawTransparentImage(image, source, dest, alpha);            
        }

        private void DrawTransparentImage(DrawImage image, DX.Mathematics.Interop.RawRectangleF source, DX.Mathematics.Interop.RawRectangleF dest, float alpha)
        {
            // A new ColorMatrix is the identity, and Matrix33 scales only the alpha channel, so
            // alpha 0.5 turns a fully opaque pixel half transparent.
            ColorMatrix colormatrix = new ColorMatrix
            {
                Matrix33 = alpha
            };

            Rectangle imageSrcRect = RawRectangleFHelper.ToRectangle(source);
            ImageAttributes att = new ImageAttributes();
            att.SetColorMatrix(colormatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            graphics.DrawImage(image, RawRectangleFHelper.ToRectangle(dest), imageSrcRect.Left, imageSrcRect.Top, imageSrcRect.Width, imageSrcRect.Height, GDI.GraphicsUnit.Pixel, att);
        }


        public void DrawLine(PenInfo pen, float x1, float y1, float x2, float y2)
        {
            graphics.DrawLine(pen.ToGDIPen(), x1, y1, x2, y2);
        }

        public void DrawLines(PenInfo pen, DX.Mathematics.Interop.RawVector2[] points, ref IDisposable cacheItem)
        {
            DrawLines(pen, points);
        }

        public void DrawLines(PenInfo pen, DX.Mathematics.Interop.RawVector2[] points)
        {
            graphics.DrawLines(pen.ToGDIPen(), RawVector2Helper.ToPointF(points));
        }

        public void DrawRectangle(PenInfo pen, float x1, float y1, float x2, float y2)
        {
            // Corners may come in either order: (10,20)-(4,5) draws at (4,5) with size 6×15.
            graphics.DrawRectangle(pen.ToGDIPen(), Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
        }

        public void DrawString(string s, FontInfo font, BrushInfo brush, float x, float y, ref IDisposable cacheItem)
        {
            DrawString(s, font, brush, x, y);
        }

        public void DrawString(string s, FontInfo fontInfo, BrushInfo brush, float x, float y)
        {
            // A nonzero rotation, converted from degrees to radians, is applied around the text
            // origin (x, y); the pushed transform is restored when the using block ends.
            if (fontInfo.TransformedRotation != 0)
            {
                using (PushTransform(Matrix3x2.CreateRotation((float)GeometryUtils.Radian(fontInfo.TransformedRotation), new Vector2(x, y))))
                {
                    // GenericTypographic drops the extra padding that GDI+ adds with the default
                    // format, so the glyphs start at (x, y).
                    graphics.DrawString(s, fontInfo.ToGdiFont(), brush.ToGdiBrush(), x, y, StringFormat.GenericTypographic);
                }
            }
            else
            {
                graphics.DrawString(s, fontInfo.ToGdiFont(), brush.ToGdiBrush(), x, y, StringFormat.GenericTypographic);
            }
        }

        public virtual void FillEllipse(BrushInfo brush, float x, float y, float width, float height)
        {
            graphics.FillEllipse(brush.ToGdiBrush(), x, y, width, height);
        }

        /// <summary>
        /// Builds one closed figure per ring and skips rings of two or fewer points. With Alternate
        /// fill, an area covered by an even number of rings stays unfilled, which makes inner rings
        /// holes.
        /// </summary>
        private GraphicsPath PointsToPath(PointF[][] points, FillMode fillMode = FillMode.Alternate)
        {
            var path = new GraphicsPath
            {
                FillMode = fillMode
            };
            for (int i = 0; i < points.Length; ++i)
                if (points[i].Length > 2)
                {
                    path.StartFigure();                                    
                    path.AddLines(points[i]);                    
                    path.CloseFigure();
                }
            return path;
        }

        public void DrawPolygons(PenInfo pen, DX.Mathematics.Interop.RawVector2[][] points, ref IDisposable cacheItem)
        {
            // Each ring is drawn as its own closed polygon with the same pen.
            for (int i = 0; i < points.Length; ++i)
                graphics.DrawPolygon(pen.ToGDIPen(), RawVector2Helper.ToPointF(points[i]));
        }

        public virtual void FillPolygons(BrushInfo brush, DX.Mathematics.Interop.RawVector2[][] points, FillMode fillMode, ref IDisposable cacheItem)
        {
            // A single ring is filled directly and fillMode has no effect on it; several rings
            // become one path, so fillMode decides how overlaps and holes are filled.
            if (points.Length == 1)
                graphics.FillPolygon(brush.ToGdiBrush(), RawVector2Helper.ToPointF(points[0]));
            else
                graphics.FillPath(brush.ToGdiBrush(), PointsToPath(RawVector2Helper.ToPointF(points), fillMode));
        }

        public virtual void FillRectangle(BrushInfo brush, float x1, float y1, float x2, float y2)
        {
            graphics.FillRectangle(brush.ToGdiBrush(), Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
        }

        public GDI.SizeF MeasureString(string text, FontInfo font)
        {
            // Uses the default StringFormat, unlike DrawString's GenericTypographic, so the
            // measured size includes the GDI+ padding.
            return graphics.MeasureString(text, font.ToGdiFont());
        }

        public void ResetClip()
        {
            graphics.ResetClip();
        }

        public void ResetTransform()
        {
            graphics.ResetTransform();
        }

        #region IDisposable Support
        #endregion
        public void Dispose()
        {
            graphics.Dispose();
        }


        public void SetTransform(Matrix transform)
        {
            // Replaces the whole transform and leaves the PushTransform stack untouched.
            graphics.Transform = transform;
        }

        public void SetClip(float x1, float y1, float x2, float y2)
        {
            // Replaces any existing clip and takes the corners as given, so it expects x1 <= x2
            // and y1 <= y2; PushClip normalizes its corners instead.
            graphics.SetClip(new RectangleF(x1, y1, x2 - x1, y2 - y1), CombineMode.Replace);
        }

        public IDisposable PushTransform(Matrix3x2 transformMatrix)
        {
            // The Graphics.Transform getter returns a copy, so T is an independent snapshot for
            // the stack.
            var T = graphics.Transform;
            transforms.Push(T);
            var A = T.Clone();
            using (var m = new Matrix(transformMatrix.M11, transformMatrix.M12, transformMatrix.M21, transformMatrix.M22, transformMatrix.M31, transformMatrix.M32))
                A.Multiply(m);
            graphics.Transform = A;
            return new EventDisposible(() => { graphics.Transform = transforms.Pop(); });
        }

        public IDisposable PushClip(float x1, float y1, float x2, float y2)
        {
            // The Clip getter returns a region object that is cloned and saved, so the later
            // restore does not depend on the live clip.
            clips.Push(graphics.Clip.Clone());
            // Intersecting means nested clips can only shrink the drawable area.
            graphics.SetClip(new RectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1)), CombineMode.Intersect);
            return new EventDisposible(() => {
                graphics.Clip = clips.Pop();
            });
        }

        /// <summary>
        /// Adds the four corner arcs clockwise from the top-left, and GraphicsPath joins
        /// consecutive arcs with straight edges. Example: rect (0,0,100,50) with radii 10 and 5
        /// puts 20×10 arc boxes at (0,0), (80,0), (80,40) and (0,40).
        /// </summary>
        GraphicsPath RoundedRect(float x, float y, float width, float height, float radiusX, float radiusY)
        {
            var rect = new RectangleF(x, y, width, height);
            GraphicsPath path = new GraphicsPath();

            // A zero radius on either axis gives a plain rectangle, because an arc with a
            // zero-size box cannot be added.
            if (radiusX == 0.0f || radiusY == 0.0f)
            {
                path.AddRectangle(rect);
                return path;
            }

            float diameterX = radiusX * 2.0F;
            float diameterY = radiusY * 2.0F;
            SizeF sizeF = new SizeF(diameterX, diameterY);

            // just define the rounded rectangle
            RectangleF arc = new RectangleF(rect.Location, sizeF);

            // add bounds for edges
            path.AddArc(arc, 180, 90);

            // goes to the upper right corner
            arc.X = rect.Right - diameterX;
            path.AddArc(arc, 270, 90);

            // goes to the lower right corner
            arc.Y = rect.Bottom - diameterY;
            path.AddArc(arc, 0, 90);

            // goes to the lower left corner
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();

            return path;
        }

        public void DrawRoundedRectangle(PenInfo pen, float x1, float y1, float x2, float y2, float cornerXRadius, float cornerYRadius)
        {
            graphics.DrawPath(pen.ToGDIPen(), RoundedRect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x1 - x2), Math.Abs(y1 - y2), cornerXRadius, cornerYRadius));
        }

        public virtual void FillRoundedRectangle(BrushInfo brush, float x1, float y1, float x2, float y2, float cornerXRadius, float cornerYRadius)
        {
            graphics.FillPath(brush.ToGdiBrush(), RoundedRect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x1 - x2), Math.Abs(y1 - y2), cornerXRadius, cornerYRadius));
        }



        public void EndDraw()
        {

        }

        public void StartDraw()
        {

        }

        public void HandleResize()
        {

        }

        public IntPtr GetDC()
        {
            // Each call must be paired with RelaseDC; GDI+ calls on this Graphics fail while the
            // device context is held.
            return graphics.GetHdc();
        }

        public void RelaseDC()
        {
            graphics.ReleaseHdc();
        }

        public void BeginGroup(string parameters)
        {
        }
        public void EndGroup()
        {
        }
    }
}
