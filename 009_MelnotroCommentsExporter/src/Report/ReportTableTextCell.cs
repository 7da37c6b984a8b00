/*
 * A cell that measures and draws a multipart text, whose hyperlink parts get their own brush and
 * are reported as clickable regions. Measuring uses the plain text string. Drawing and hyperlink
 * gathering use a laid-out form built on first use from GetTextLayout and then cached, so the cell
 * should be in its final position before it is drawn or asked for hyperlinks.
 * FindVerticalSplitSection snaps a requested break to a line boundary inside the text.
 */
using System;
using System.Drawing;
using Melnotro.Comments.Exporter.MultipartText;
using RT_Outputs;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableTextCell : ReportTableCell
    {
        #region Constructors

        public ReportTableTextCell(MultiText multiText, ReportTableColumn leftColumn, ReportTableColumn rightColumn, ReportTableDataRow row, CellPadding cellPadding, TextDrawSettings textDrawSettings)
            : base(leftColumn, rightColumn, row, cellPadding)
        {
            TextDrawSettings = textDrawSettings;
            SetMultiText(multiText);
        }

        public ReportTableTextCell(MultiText multiText, ReportTableColumn column, ReportTableDataRow row, CellPadding cellPadding, TextDrawSettings textDrawSettings)
            : this(multiText, column, column, row, cellPadding, textDrawSettings)
        {
        }

        #endregion

        #region Properties

        public TextDrawSettings TextDrawSettings { get; set; }

        #endregion

        #region Methods

        #region ReportTableCell

        public override int CalculateHeight(Graphics graphics)
        {
            if (graphics == null)
            {
                // Without a graphics context the result is 0, not even the padding.
                return 0;
            }
            var height = Convert.ToInt32(Math.Ceiling(graphics.MeasureString(text, TextDrawSettings.Font, LocalWidth).Height));
            return CellPadding.Top + height + CellPadding.Bottom;
        }

        public override int CalculateWidth(Graphics graphics, int maxWidth)
        {
            // A limit of 0 means unlimited, so the text is measured on one unwrapped line;
            // otherwise it wraps at the limit minus padding. Padding is added back after rounding
            // up, so 5 on each side and a measured 120.3 give 131.
            var width = maxWidth == 0
                        ? graphics.MeasureString(text, TextDrawSettings.Font).Width
                        : graphics.MeasureString(text, TextDrawSettings.Font, maxWidth - CellPadding.Left - CellPadding.Right, TextDrawSettings.StringFormat).Width;
            return CellPadding.Left + Convert.ToInt32(Math.Ceiling(width)) + CellPadding.Right;
        }

        public override void Draw(Graphics graphics)
        {
            var locatedMultiText = GetLocatedMultiText(graphics);
            var textLayout = GetTextLayout();
            locatedMultiText?.ForEach(textPart =>
            {
                var textPartText = textPart.TextPart?.Text;
                if (!string.IsNullOrEmpty(textPartText))
                {
                    var layout = textPart.Layout;
                    // The drawing rectangle runs from the part's own left, top and bottom to the
                    // right edge of the text layout.
                    graphics.DrawString(textPartText, TextDrawSettings.Font,
                        TextDrawSettings.SelectBrush(textPart.TextPart is HyperlinkPart),
                        RectangleF.FromLTRB(layout.Left, layout.Top, textLayout.Right, layout.Bottom),
                        TextDrawSettings.StringFormat);
                }
            });
            base.Draw(graphics);
        }

        public override SplitSection FindVerticalSplitSection(int location, Graphics graphics)
        {
            var textLayout = GetTextLayout();
            var textSize = graphics.MeasureString(text, TextDrawSettings.Font, textLayout.Size, TextDrawSettings.StringFormat);

            // Offsets here are relative to the cell's top. After alignment and one line height,
            // lineCenter marks the end of the first line, which is never separated from the start
            // of the cell.
            double lineCenter = textLayout.Top - Top;
            if (TextDrawSettings.StringFormat.LineAlignment == StringAlignment.Center)
            {
                lineCenter += (textLayout.Height - textSize.Height)/2.0f;
            }
            else if (TextDrawSettings.StringFormat.LineAlignment == StringAlignment.Far)
            {
                lineCenter = textLayout.Bottom - Top - textSize.Height;
            }
            var lineHeight = TextDrawSettings.Font.GetHeight(graphics);
            lineCenter += lineHeight;
            if (location < lineCenter)
            {
                return new SplitSection();
            }

            var lineBottom = lineCenter + textSize.Height;
            if (location >= lineBottom)
            {
                // Past the text, any offset from its end down to the cell height is allowed.
                return new SplitSection(Convert.ToInt32(Math.Round(lineBottom)), Height);
            }

            // Otherwise the break snaps to the line boundary at or above the location: with
            // lineCenter 30 and line height 20, location 75 gives line index 2 and a split at 70.
            var textLine = Convert.ToInt32(Math.Floor((location - lineCenter)/lineHeight));
            var line = Convert.ToInt32(Math.Round(lineCenter + lineHeight*textLine));
            return new SplitSection(line, line);
        }

        public override void GatherHyperlinks(LocatedHyperlinkList hyperlinkList, Graphics graphics)
        {
            var locatedMultiText = GetLocatedMultiText(graphics);
            locatedMultiText?.ForEach(locatedPart =>
            {
                var hyperlinkPart = locatedPart.TextPart as HyperlinkPart;
                if (hyperlinkPart == null)
                {
                    return;
                }

                hyperlinkList.Add(new LocatedHyperlink(hyperlinkPart, RectangleD.FromRectangleF(locatedPart.Layout)));
            });
        }

        #endregion

        #region Private

        private LocatedMultiText GetLocatedMultiText(Graphics graphics)
        {
            // Stays null when the cell has no text, so Draw and GatherHyperlinks then do nothing.
            if (locatedMultiText == null && originalMultiText != null)
            {
                locatedMultiText = new LocatedMultiText(originalMultiText, GetTextLayout(), TextDrawSettings, graphics);
            }
            return locatedMultiText;
        }

        #endregion

        #region Protected

        protected virtual Rectangle GetTextLayout()
        {
            return new Rectangle(LocalLeft, LocalTop, LocalWidth, LocalHeight);
        }

        #endregion
        #region Private

        private void SetMultiText(MultiText multiText)
        {
            originalMultiText = multiText;
            text = multiText?.Text;
        }

        #endregion

        #endregion

        #region Fields

        private LocatedMultiText locatedMultiText;
        private MultiText originalMultiText;
        private string text;

        #endregion
    }
}
