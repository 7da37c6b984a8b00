/*
 * Stores an immutable rectangle as its four edges in doubles rather than as position and size.
 */
namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// A rectangle in double coordinates, by its edges.
    /// </summary>
    public struct RectangleD
    {
        public RectangleD(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Takes the integer rectangle's edges, so Right is X plus Width and Bottom is Y plus
        /// Height.
        /// </summary>
        public RectangleD(System.Drawing.Rectangle rect) : this(rect.Left, rect.Top, rect.Right, rect.Bottom)
        {
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }
}
