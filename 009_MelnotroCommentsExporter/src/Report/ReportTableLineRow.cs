/*
 * A horizontal rule row drawn along the row's Top, from the left column's left edge to the right
 * column's right edge. Its height is the pen width rounded to the nearest whole number with ties
 * to even, so widths 1.5 and 2.5 both give a height of 2.
 */
using System;
using System.Drawing;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableLineRow : ReportTableRow
    {
        #region Constructors

        public ReportTableLineRow(ReportTableColumn leftColumn, ReportTableColumn rightColumn, ShapeDrawSettings shapeDrawSettings)
        {
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
            ShapeDrawSettings = shapeDrawSettings;
        }

        #endregion

        #region Properties

        public ShapeDrawSettings ShapeDrawSettings { get; set; }

        public ReportTableColumn LeftColumn { get; }
        public ReportTableColumn RightColumn { get; }

        #endregion

        #region Methods

        #region ReportTableRow

        public override int CalculateHeight(Graphics graphics)
        {
            return Convert.ToInt32(Math.Round(ShapeDrawSettings.Pen.Width));
        }

        public override void Draw(Graphics graphics)
        {
            graphics.DrawLine(ShapeDrawSettings.Pen, LeftColumn.Left, Top, RightColumn.Right, Top);
        }

        #endregion

        #endregion
    }
}
