/*
 * Lists the recording calls of one geometry group: callers draw in world coordinates, and each
 * call adds to the group that the context exposes as Group. GeometryMaker creates one context per
 * named group, passing its WorldTransform, and later draws that Group, so recording and painting
 * are separate steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Melnotro.GeometryMaker.GeometryItem;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Records drawing calls as geometry items of a group, through the current transforms and clip.
    /// </summary>
    public interface IGeometryGroupContext
    {
        IDrawTransform WorldTransform { get; }
        GeometryItemsGroup Group { get; }
        /// <summary>
        /// Returns an IDisposable, so a using block can limit the pushed transform to the calls
        /// inside it; PushClip has the same shape.
        /// </summary>
        IDisposable PushTransform(IDrawTransform transform);
        IDisposable PushClip(int x1, int y1, int x2, int y2);
        void DrawArc(PenInfo pen, double x, double y, double width, double height, double startAngle, double endAngle);
        /// <summary>
        /// ImageGeometryItem takes a flag of the same name and, when it is set, disposes the image
        /// on its own Dispose.
        /// </summary>
        void DrawImage(Image image, double x1, double y1, double x2, double y2, double alpha, bool ownImage);
        /// <summary>
        /// source and dest pair up by index, like the lists in ImageGeometryCoords.
        /// </summary>
        void DrawImage(Image image, List<RectangleD> source, List<RectangleD> dest, double alpha, bool ownImage);
        void DrawLine(PenInfo pen, double x1, double y1, double x2, double y2);
        void DrawLines(PenInfo pen, System.Windows.Point[] points);
        void DrawRectangle(PenInfo pen, double x1, double y1, double x2, double y2);
        void DrawString(string s, FontInfo font, BrushInfo brush, double x, double y);
        void DrawFixedString(string s, FontInfo font, BrushInfo brush, double x, double y);
        void DrawEllipse(PenInfo pen, double x, double y, double width, double height);
        void DrawFixedEllipse(PenInfo pen, double x, double y, double width, double height);
        void FillEllipse(BrushInfo brush, double x, double y, double width, double height);
        void FillFixedEllipse(BrushInfo brush, double x, double y, double width, double height);
        void DrawPolygon(PenInfo pen, System.Windows.Point[] points);
        void FillPolygon(BrushInfo brush, System.Windows.Point[] points);
        void FillRectangle(BrushInfo brush, double x1, double y1, double x2, double y2);
        /// <summary>
        /// Unlike the two corners that FillRectangle takes, the fixed forms take a centre and a
        /// size.
        /// </summary>
        void FillFixedRectangle(BrushInfo brush, double xc, double yc, double width, double height);
        void DrawFixedRectangle(PenInfo pen, double xc, double yc, double width, double height);
        void DrawGeometryItem(GeometryItemBase item);
        void DrawRoundedRectangle(PenInfo pen, double x1, double y1, double x2, double y2, double cornerXRadius, double cornerYRadius);
        void FillRoundedRectangle(BrushInfo brush, double x1, double y1, double x2, double y2, double cornerXRadius, double cornerYRadius);
        void AddItem(GeometryItemBase item);
    }
}
