/*
 * Defines the base for table cells and the padding type they use. A cell spans from its left
 * column to its right column and covers its row's height. Every coordinate is recomputed on each
 * read from the current column and row positions, so moving a column or row moves its cells with
 * no extra step. The Local values give the inner box after padding, which subclasses measure and
 * draw into.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using Melnotro.Comments.Exporter.Helpers;

namespace Melnotro.Comments.Exporter.Report
{
    public class CellPadding : Margins
    {
        /// <summary>
        /// Arguments go to Margins in the same left, right, top, bottom order, so top and bottom
        /// come last.
        /// </summary>
        public CellPadding(int left, int right, int top, int bottom)
            : base(left, right, top, bottom)
        {
        }
    }

    public abstract class ReportTableCell
    {
        #region Constructors

        public ReportTableCell(ReportTableColumn leftColumn, ReportTableColumn rightColumn, ReportTableDataRow row, CellPadding cellPadding)
        {
            CellPadding = cellPadding;
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
            Row = row;

            // Constructing a cell also registers it in the row's cell list, so creating it is
            // enough to place it in the row.
            row.Cells.Add(this);
        }

        #endregion

        #region Properties

        public CellPadding CellPadding { get; }

        public ReportTableColumn LeftColumn { get; }

        public ReportTableColumn RightColumn { get; }

        public ReportTableDataRow Row { get; set; }

        public int Left  => LeftColumn.Left;
        public int Right => RightColumn.Right;
        public int Top => Row.Top;
        public int Bottom => Row.Bottom;
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int LocalLeft => Left + CellPadding.Left;
        public int LocalRight => Right - CellPadding.Right;
        public int LocalTop => Top + CellPadding.Top;
        public int LocalBottom => Bottom - CellPadding.Bottom;
        public int LocalWidth => LocalRight - LocalLeft;
        public int LocalHeight => LocalBottom - LocalTop;

        #endregion

        #region Methods

        #region Public

        public ReportTableCell Clone()
        {
            // Shallow copy: the clone shares its columns, row and padding object with the
            // original.
            return (ReportTableCell) MemberwiseClone();
        }

        public abstract int CalculateHeight(Graphics graphics);

        public abstract int CalculateWidth(Graphics graphics, int maxWidth);

        public virtual void Draw(Graphics graphics)
        {
            if (CommonHelpers.ShowDebugInfo)
            {
                graphics.DrawRectangle(new Pen(Color.LightBlue) {DashStyle = DashStyle.Dot}, new Rectangle(Left, Top, Width, Height));
                graphics.DrawRectangle(new Pen(Color.LightGreen) {DashStyle = DashStyle.Dot}, new Rectangle(LocalLeft, LocalTop, LocalWidth, LocalHeight));
            }
        }

        /// <summary>
        /// An empty section means the cell offers no place to split it; subclasses override this to
        /// return the offsets they allow.
        /// </summary>
        public virtual SplitSection FindVerticalSplitSection(int location, Graphics graphics)
        {
            return new SplitSection();
        }
        public virtual void GatherHyperlinks(LocatedHyperlinkList hyperlinkList, Graphics graphics)
        {
        }

        #endregion

        #endregion
    }
}
