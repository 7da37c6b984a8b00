/*
 * Converts between TLocation and System.Drawing Point in both directions by copying X and Y
 * unchanged, with no scaling and no axis flip.
 */
using System.Drawing;

using rt_basic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TLocationHelper
    {
        public static Point ToPoint(this TLocation loc)
        {
            return new Point(loc.X, loc.Y);
        }

        public static TLocation FromPoint(this Point point)
        {   
            return new TLocation()
            {
                X = point.X,
                Y = point.Y
            };
        }
    }
}
