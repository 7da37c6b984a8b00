/*
 * Turns a TMyRect, whose edges may come in either order, into a System.Drawing Rectangle.
 */
using System;
using System.Drawing;

using Rt_Schematic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TMyRectHelper
    {
        public static Rectangle ToRectangle(this TMyRect rect)
        {
            // The origin takes the smaller edge of each pair, so Left 10 and Right 4 give X 4 and
            // Width 6.
            var rectangle = new Rectangle()
            {
                X = Math.Min(rect.Left, rect.Right),
                Y = Math.Min(rect.Top, rect.Bottom),
                Width = Utils.MathAbs(rect.Left - rect.Right),
                Height = Utils.MathAbs(rect.Bottom - rect.Top),
            };

            return rectangle;
        }
    }
}
