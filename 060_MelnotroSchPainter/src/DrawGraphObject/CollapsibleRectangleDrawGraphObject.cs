using System.Drawing;
using Melnotro.Sch.Painter.Extensions;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    /// <summary>
    /// A rectangle with a collapse button in its top-left corner. Collapsed, only the corner that
    /// holds the button is drawn.
    /// </summary>
    public abstract class CollapsibleRectangleDrawGraphObject : RectangleDrawGraphObject
    {
        private const int ButtonInset = 100000;
        private const int ButtonSize = 400000;
        private const int CollapsedSize = ButtonSize + 2 * ButtonInset;

        protected abstract void DrawNormal(ISchPainterContext context, DrawObjectInfo graphicalObject, ICollapsibleRectangle rect, Color buttonColor);

        private static Rectangle GetBounds(ICollapsibleRectangle rect)
        {
            Point location = rect.GetState_Location().ToPoint();
            Point corner = rect.GetState_Corner().ToPoint();
            return Rectangle.FromLTRB(System.Math.Min(location.X, corner.X), System.Math.Min(location.Y, corner.Y),
                                      System.Math.Max(location.X, corner.X), System.Math.Max(location.Y, corner.Y));
        }

        /// <summary>
        /// Y grows upward, so the top edge is Bottom, the larger Y.
        /// </summary>
        protected Point[] SetupVertexList(ICollapsibleRectangle rect)
        {
            Rectangle bounds = GetBounds(rect);
            if (rect.GetState_Collapsed())
            {
                bounds = Rectangle.FromLTRB(bounds.Left, bounds.Bottom - CollapsedSize, bounds.Left + CollapsedSize, bounds.Bottom);
            }

            return new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom),
                           new Point(bounds.Right, bounds.Bottom), new Point(bounds.Right, bounds.Top) };
        }

        /// <summary>
        /// A triangle in a 400,000 square inset 100,000 from the top-left corner: pointing down
        /// when expanded, right when collapsed. Empty when the rectangle is too small to hold it.
        /// </summary>
        protected Point[] SetupCollapseButtonVerticesArray(ICollapsibleRectangle rect)
        {
            Rectangle bounds = GetBounds(rect);
            if (bounds.Width < CollapsedSize || bounds.Height < CollapsedSize)
            {
                return new Point[0];
            }

            int left = bounds.Left + ButtonInset;
            int top = bounds.Bottom - ButtonInset;
            int right = left + ButtonSize;
            int bottom = top - ButtonSize;
            if (rect.GetState_Collapsed())
            {
                return new[] { new Point(left, top), new Point(left, bottom), new Point(right, (top + bottom) / 2) };
            }

            return new[] { new Point(left, top), new Point(right, top), new Point((left + right) / 2, bottom) };
        }
    }
}
