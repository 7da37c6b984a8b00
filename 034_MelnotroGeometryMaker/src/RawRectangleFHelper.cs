using System;
using System.Drawing;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    public static class RawRectangleFHelper
    {
        public static Rectangle ToRectangle(RawRectangleF rect)
        {
            return Rectangle.FromLTRB((int)Math.Round(rect.Left), (int)Math.Round(rect.Top), (int)Math.Round(rect.Right), (int)Math.Round(rect.Bottom));
        }

        /// <summary>
        /// The overlap of two rectangles; empty (right below left or bottom below top) when they miss.
        /// </summary>
        public static RawRectangleF Intersect(RawRectangleF a, RawRectangleF b)
        {
            return new RawRectangleF(Math.Max(a.Left, b.Left), Math.Max(a.Top, b.Top), Math.Min(a.Right, b.Right), Math.Min(a.Bottom, b.Bottom));
        }
    }
}
