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
    }
}
