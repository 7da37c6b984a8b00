/*
 * Holds two parallel lists, image source rectangles and device destination rectangles, where index
 * i of one pairs with index i of the other. Add puts the destination corners through the transform
 * and then reorders them so that Left is at most Right and Top at most Bottom, which a Y flip
 * would otherwise invert. Source rectangles stay in image pixels.
 */
using System;
using System.Collections.Generic;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker.GeometryItem
{
    /// <summary>
    /// Pairs of a rectangle of the image and the rectangle it is drawn into.
    /// </summary>
    public class ImageGeometryCoords
    {
        public List<RawRectangleF> Sources { get; } = new List<RawRectangleF>();
        public List<RawRectangleF> Destinations { get; } = new List<RawRectangleF>();

        public void Add(RectangleD source, RectangleD destination, IDrawTransform transform)
        {
            double x1 = destination.Left, y1 = destination.Top, x2 = destination.Right, y2 = destination.Bottom;
            transform.ApplyCoordXY(ref x1, ref y1);
            transform.ApplyCoordXY(ref x2, ref y2);
            Sources.Add(new RawRectangleF((float)source.Left, (float)source.Top, (float)source.Right, (float)source.Bottom));
            Destinations.Add(new RawRectangleF((float)Math.Min(x1, x2), (float)Math.Min(y1, y2), (float)Math.Max(x1, x2), (float)Math.Max(y1, y2)));
        }
    }
}
