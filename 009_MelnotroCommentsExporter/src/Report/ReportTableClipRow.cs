/*
 * A row that shows only a window of another row: Left, Top, Width and Height define the window,
 * and drawing is clipped to it. Hyperlinks come from the wrapped row as a whole. The height is
 * fixed at construction, so CalculateAndApplyHeight does nothing and cannot overwrite it. Cloning
 * also copies the wrapped row, so a clone can move without moving the original.
 */
using System.Drawing;
using Melnotro.Comments.Exporter.Helpers;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableClipRow : ReportTableRow
    {
        #region Constructors

        public ReportTableClipRow(ReportTableRow clippedRow, int left, int top, int width, int height)
        {
            ClippedRow = clippedRow;
            Left = left;
            // Sets the field directly so the wrapped row keeps its current position; only later
            // changes to Top move it.
            this.top = top;
            Width = width;
            Height = height;
        }

        #endregion

        #region Properties

        public ReportTableRow ClippedRow { get; set; }
        public int Left { get; set; }
        public int Width { get; set; }

        public override int Top
        {
            get { return top; }
            set
            {
                if (ClippedRow != null)
                {
                    // Shifts the wrapped row by the same amount so its offset from the window
                    // stays fixed. For example, with the window at 100 and the wrapped row at
                    // -200, setting Top to 300 moves the row to 0.
                    ClippedRow.Top += value - top;
                }
                top = value;
            }
        }

        #endregion

        #region Methods

        #region ReportTableRow

        public override void CalculateAndApplyHeight(Graphics graphics)
        {
        }

        public override int CalculateHeight(Graphics graphics)
        {
            return Height;
        }

        public override void Draw(Graphics graphics)
        {
            if (CommonHelpers.ShowDebugInfo)
            {
                graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Yellow)), new Rectangle(Left, Top, Width, Height));
            }
            // The previous clip is restored in finally so later drawing is not confined to this
            // window, even if the wrapped row throws.
            var region = graphics.Clip;
            graphics.Clip = new Region(new Rectangle(Left, Top, Width, Height));
            try
            {
                ClippedRow?.Draw(graphics);
            }
            finally
            {
                graphics.Clip = region;
            }
        }

        public override void GatherHyperlinks(LocatedHyperlinkList hyperlinkList, Graphics graphics)
        {
            ClippedRow?.GatherHyperlinks(hyperlinkList, graphics);
        }

        #endregion
        #region Protected

        protected override void UpdateAfterClone()
        {
            if (ClippedRow == null)
            {
                return;
            }
            ClippedRow = ClippedRow.Clone();
        }

        #endregion

        #endregion

        #region Fields

        private int top;

        #endregion
    }
}
