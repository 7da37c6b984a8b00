using System;
using System.Drawing;
using Basic;

namespace Melnotro.Sch.Painter
{
    public static class TCoordRectHelper
    {
        /// <summary>
        /// The rectangle between the two corners, whichever way round they are.
        /// </summary>
        public static Rectangle ToRectangle(this TCoordRect rect)
        {
            return Rectangle.FromLTRB(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom), Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
        }

        /// <summary>
        /// Grows the rectangle by deltaX on the left and right and deltaY at the bottom and top.
        /// </summary>
        public static TCoordRect InflateRect(this TCoordRect rect, int deltaX, int deltaY)
        {
            return new TCoordRect { Left = rect.Left - deltaX, Bottom = rect.Bottom - deltaY, Right = rect.Right + deltaX, Top = rect.Top + deltaY };
        }
    }
}
