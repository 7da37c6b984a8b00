/*
 * Converts a System.Drawing Rectangle into the schematic TCoordRect or into a WPF Rect.
 */
using Basic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class RectangleHelper
    {
        public static TCoordRect ToCoordRect(this System.Drawing.Rectangle rect)
        {
            // Top and Bottom are swapped for a Y axis that grows upward: a rectangle at Y 10 with
            // height 5 gives Top 15 and Bottom 10.
            return new TCoordRect()
            {
                Left = rect.Left,
                Right = rect.Right,
                Top = rect.Bottom,
                Bottom = rect.Top
            };
        }

        public static System.Windows.Rect ToWindowsRect(this System.Drawing.Rectangle rect)
        {
            return new System.Windows.Rect(rect.Left, rect.Top, rect.Width, rect.Height);
        }
    }
}
