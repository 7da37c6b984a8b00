/*
 * Records drawing calls as geometry items in a GeometryItemsGroup instead of drawing them. Every
 * item receives the context's StackTransform, whose base entry is the constructor's transform and
 * on which PushTransform layers more. Rectangles and ellipses all become
 * RoundedRectangleGeometryItem in center-and-size form; ellipses get radii of half their width and
 * height. PushClip maps a rectangle through the transform and keeps it on a stack, and AddItem
 * tags each new item with the top clip.
 */
using DX = SharpDX;
using System;
using Melnotro.GeometryMaker.GeometryItem;
using NLog;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Runtime;

namespace Melnotro.GeometryMaker
{
    public class GeometryGroupContext : IGeometryGroupContext
    {
        public IDrawTransform WorldTransform => transform;
        public GeometryItemsGroup Group { get; }

        /// <summary>
        /// Shared by every item created here; the transform passed to the constructor is its first
        /// entry.
        /// </summary>
        StackTransform transform = new StackTransform();
        /// <summary>
        /// Created on the first PushClip; a null or empty stack leaves items unclipped.
        /// </summary>
        Stack<DX.Mathematics.Interop.RawRectangleF> clips;

        public GeometryGroupContext(GeometryItemsGroup group, IDrawTransform drawTransform)
        {
            Group = group;
            transform.Add(drawTransform);
        }

        public IDisposable PushTransform(IDrawTransform transform)
        {
            if (this.transform == null)
                this.transform = new StackTransform();
            return this.transform.Push(transform);
        }

        public IDisposable PushClip(int x1, int y1, int x2, int y2)
        {
            double xx1 = x1;
            double xy1 = y1;
            double xx2 = x2;
            double xy2 = y2;

            // Only the two given corners are mapped; min and max then rebuild an edge-ordered
            // rectangle, so a transform that flips an axis still gives left <= right. Example: if
            // y maps 0 to 100 and 50 to 50, top is 50 and bottom is 100.
            transform.ApplyCoordXY(ref xx1, ref xy1);
            transform.ApplyCoordXY(ref xx2, ref xy2);

            if (clips == null)
                clips = new Stack<DX.Mathematics.Interop.RawRectangleF>();
            clips.Push(new DX.Mathematics.Interop.RawRectangleF((float)Math.Min(xx1, xx2), (float)Math.Min(xy1, xy2), (float)Math.Max(xx2, xx1), (float)Math.Max(xy2, xy1)));
            // Disposing pops the top clip, so clips must be released in reverse order. A stored
            // clip keeps the mapping it had at push time; later transform pushes do not move it.
            return new EventDisposible(()=>
            {
                clips.Pop();
            });
        }

        public void DrawArc(PenInfo pen, double x, double y, double width, double height, double startAngle, double endAngle)
        {
            AddItem(new ArcGeometryItem(pen, x, y, width, height, startAngle, endAngle, transform));
        }

        public void DrawImage(Image image, double x1, double y1, double x2, double y2, double alpha, bool ownImage)
        {
            AddItem(new ImageGeometryItem(image, x1, y1, x2, y2, alpha, transform, ownImage));
        }

        public void DrawImage(Image image, List<RectangleD> source, List<RectangleD> dest, double alpha, bool ownImage)
        {
            // Only Bitmap images are recorded; other images and empty rectangle lists are dropped
            // without error.
            if (!(image is Bitmap bitmap))
                return;
            if (source.Count == 0 || dest.Count == 0)
                return;
            ImageGeometryCoords coords = new ImageGeometryCoords();
            // Pairs rectangles by index up to the shorter list, so 3 source and 2 destination
            // rectangles give 2 pairs.
            for (int i = 0; i < source.Count && i < dest.Count; ++i)
                coords.Add(source[i], dest[i], transform);

            AddItem(new ImageGeometryItem(bitmap, coords, alpha, ownImage));
        }

        public void DrawLine(PenInfo pen, double x1, double y1, double x2, double y2)
        {
            AddItem(new LinesGeometryItem(pen, x1, y1, x2, y2, transform));
        }

        public void DrawLines(PenInfo pen, System.Windows.Point[] points)
        {
            // Fewer than two points are dropped.
            if (points.Length > 1)
                AddItem(new LinesGeometryItem(pen, points, transform));
        }

        public void DrawRectangle(PenInfo pen, double x1, double y1, double x2, double y2)
        {
            // Converts corners to center and absolute size: (0,0)-(10,4) becomes center (5,2),
            // size 10×4, with zero radii.
            AddItem(new RoundedRectangleGeometryItem(pen, null, (x1 + x2) / 2, (y1 + y2) / 2, Math.Abs(x2 - x1), Math.Abs(y2 - y1), 0, 0, false, transform));
        }

        public void DrawString(string s, FontInfo font, BrushInfo brush, double x, double y)
        {
            AddItem(new TextGeometryItem(s, font, brush, x, y, false, transform));
        }

        public void DrawFixedString(string s, FontInfo font, BrushInfo brush, double x, double y)
        {
            AddItem(new TextGeometryItem(s, font, brush, x, y, true, transform));
        }

        public void DrawEllipse(PenInfo pen, double x, double y, double width, double height)
        {
            // x and y go into the slot where the rectangle methods pass the center.
            AddItem(new RoundedRectangleGeometryItem(pen, null, x, y, width, height, width / 2, height / 2, false, transform));
        }

        public void DrawFixedEllipse(PenInfo pen, double x, double y, double width, double height)
        {
            AddItem(new RoundedRectangleGeometryItem(pen, null, x, y, width, height, width / 2, height / 2, true, transform));
        }

        public void FillEllipse(BrushInfo brush, double x, double y, double width, double height)
        {
            AddItem(new RoundedRectangleGeometryItem(null, brush, x, y, width, height, width / 2, height / 2, false, transform));
        }

        public void FillFixedEllipse(BrushInfo brush, double x, double y, double width, double height)
        {
            AddItem(new RoundedRectangleGeometryItem(null, brush, x, y, width, height, width / 2, height / 2, true, transform));
        }

        public void DrawPolygon(PenInfo pen, System.Windows.Point[] points)
        {
            // Polygons with fewer than three points are dropped; FillPolygon applies the same
            // rule.
            if (points.Length > 2)
                AddItem(new PolyGeometryItem(pen, null, points, transform));                
        }

        public void FillPolygon(BrushInfo brush, System.Windows.Point[] points)
        {
            if (points.Length > 2)
                AddItem(new PolyGeometryItem(null, brush, points, transform));
        }

        public void FillRectangle(BrushInfo brush, double x1, double y1, double x2, double y2)
        {
            AddItem(new RoundedRectangleGeometryItem(null, brush, (x1 + x2) / 2, (y1 + y2) / 2, Math.Abs(x2 - x1), Math.Abs(y2 - y1), 0, 0, false, transform));
        }

        public void FillFixedRectangle(BrushInfo brush, double xc, double yc, double width, double height)
        {
            AddItem(new RoundedRectangleGeometryItem(null, brush, xc, yc, width, height, 0, 0, true, transform));
        }

        public void DrawFixedRectangle(PenInfo pen, double xc, double yc, double width, double height)
        {
            AddItem(new RoundedRectangleGeometryItem(pen, null, xc, yc, width, height, 0, 0, true, transform));
        }

        public void DrawGeometryItem(GeometryItemBase item)
        {
            AddItem(item);
        }

        public void DrawRoundedRectangle(PenInfo pen, double x1, double y1, double x2, double y2, double cornerXRadius, double cornerYRadius)
        {
            AddItem(new RoundedRectangleGeometryItem(pen, null, (x1 + x2) / 2, (y1 + y2) / 2, Math.Abs(x2 - x1), Math.Abs(y2 - y1), cornerXRadius, cornerYRadius, false, transform));
        }

        public void FillRoundedRectangle(BrushInfo brush, double x1, double y1, double x2, double y2, double cornerXRadius, double cornerYRadius)
        {
            AddItem(new RoundedRectangleGeometryItem(null, brush, (x1 + x2) / 2, (y1 + y2) / 2, Math.Abs(x2 - x1), Math.Abs(y2 - y1), cornerXRadius, cornerYRadius, false, transform));
        }

        /// <summary>
        /// Only the most recent clip is attached; outer clips on the stack are not intersected with
        /// it.
        /// </summary>
        public void AddItem(GeometryItemBase item)
        {
            if (clips?.Count > 0)
                item.Clip = clips.Peek();
            Group.AddItem(item);
        }
    }
}
