/*
 * A rectangle stored as four double-precision edges rather than as an origin and a size, exposed
 * both as settable properties and through the interface's getters. Nothing keeps Left below Right
 * or Top below Bottom; the values are stored as given.
 */
using System.Drawing;
using RT_CommonInterfaces;

namespace Melnotro.Comments.Exporter.Report
{
    public class RectangleD : IRectangleD
    {
        #region Constructors

        public RectangleD(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        #endregion

        #region Properties

        #region IRectangleD

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Static

        /// <summary>
        /// Right and Bottom of a RectangleF are X plus Width and Y plus Height, so a rectangle at
        /// 10,20 of size 30 by 40 becomes edges 10, 20, 40, 60.
        /// </summary>
        public static RectangleD FromRectangleF(RectangleF rectangle)
        {
            return new RectangleD(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }

        #endregion

        #region IRectangleD

        public double GetBottom()
        {
            return Bottom;
        }

        public double GetLeft()
        {
            return Left;
        }

        public double GetRight()
        {
            return Right;
        }

        public double GetTop()
        {
            return Top;
        }

        #endregion

        #endregion
    }
}
