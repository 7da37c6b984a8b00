/*
 * Lists the calls a drawing surface offers to geometry items, in device units. Pens and brushes
 * are passed as PenInfo and BrushInfo, so each surface builds its own native objects from them.
 * Calls with a ref cacheItem let the surface leave an object in the caller's field for reuse on
 * later draws; ImageGeometryItem disposes such an object in ClearCache. PushTransform and PushClip
 * return an IDisposable, so a caller can scope them with a using block.
 */
using System;
using System.Drawing.Drawing2D;
using System.Numerics;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// A drawing surface that geometry items draw onto, in the surface's units (GDI+ or Direct2D).
    /// </summary>
    public interface I2DGraphics : IDisposable
    {
        bool? ForcedAntiAliasing { get; set; }
        void StartDraw();
        void EndDraw();
        void HandleResize();
        /// <summary>
        /// centerX and centerY give the ellipse centre, as ArcGeometryItem passes them, and the
        /// angles are in degrees.
        /// </summary>
        void DrawArc(PenInfo pen, float centerX, float centerY, float width, float height, float startAngle, float endAngle, ref IDisposable cacheItem);
        void DrawEllipse(PenInfo pen, float x, float y, float width, float height);
        void DrawImage(System.Drawing.Image image, float x, float y, float width, float height, float alpha, ref IDisposable cacheItem);
        /// <summary>
        /// source is in image pixels and dest is in device units, as ImageGeometryCoords builds
        /// them.
        /// </summary>
        void DrawImage(System.Drawing.Image image, RawRectangleF source, RawRectangleF dest, float alpha, ref IDisposable cacheItem);
        void DrawLine(PenInfo pen, float x1, float y1, float x2, float y2);
        void DrawLines(PenInfo pen, RawVector2[] points);
        void DrawLines(PenInfo pen, RawVector2[] points, ref IDisposable cacheItem);
        void DrawRectangle(PenInfo pen, float x1, float y1, float x2, float y2);
        void DrawString(string s, FontInfo font, BrushInfo brush, float x, float y, ref IDisposable cacheItem);
        void FillEllipse(BrushInfo brush, float x, float y, float width, float height);
        void DrawPolygons(PenInfo pen, RawVector2[][] points, ref IDisposable cacheItem);
        /// <summary>
        /// points holds one array for each ring, as PolyGeometryItem passes them.
        /// </summary>
        void FillPolygons(BrushInfo brush, RawVector2[][] points, FillMode fillMode, ref IDisposable cacheItem);
        void FillRectangle(BrushInfo brush, float x1, float y1, float x2, float y2);
        void DrawRoundedRectangle(PenInfo pen, float x1, float y1, float x2, float y2, float cornerXRadius, float cornerYRadius);
        void FillRoundedRectangle(BrushInfo brush, float x1, float y1, float x2, float y2, float cornerXRadius, float cornerYRadius);
        System.Drawing.SizeF MeasureString(string text, FontInfo font);
        void ResetClip();
        void ResetTransform();
        void SetTransform(Matrix transform);
        void SetClip(float x1, float y1, float x2, float y2);
        IDisposable PushTransform(Matrix3x2 transform);
        IDisposable PushClip(float x1, float y1, float x2, float y2);
        IntPtr GetDC();
        void RelaseDC();
        void BeginGroup(string parameters);
        void EndGroup();
    }
}
