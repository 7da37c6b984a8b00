/*
 * A text cell that can also draw an image, either left of the text or above it, separated by the
 * configured spacing. GetImageLayout fixes the image's rectangle at the inner top-left corner,
 * scaled down to fit the available width. GetTextLayout gives the text whatever space the image
 * leaves. Sizing, drawing and split search all build on these two, and without an image every
 * method gives the plain text cell's result.
 */
using System;
using System.Drawing;
using Melnotro.Comments.Exporter.MultipartText;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableImageAndTextCell : ReportTableTextCell
    {
        #region Properties

        public ImageLayoutSettings ImageLayoutSettings { get; set; }

        #endregion

        #region Constructors

        public ReportTableImageAndTextCell(Image image, MultiText multiText, ReportTableColumn leftColumn, ReportTableColumn rightColumn, ReportTableDataRow row, CellPadding cellPadding, ImageLayoutSettings imageLayoutSettings, TextDrawSettings textDrawSettings)
            : base(multiText, leftColumn, rightColumn, row, cellPadding, textDrawSettings)
        {
            ImageLayoutSettings = imageLayoutSettings;
            this.image = image;
        }

        public ReportTableImageAndTextCell(Image image, MultiText multiText, ReportTableColumn column, ReportTableDataRow row, CellPadding cellPadding, ImageLayoutSettings imageLayoutSettings, TextDrawSettings textDrawSettings)
            : this(image, multiText, column, column, row, cellPadding, imageLayoutSettings, textDrawSettings)
        {
        }

        #endregion

        #region Methods

        #region ReportTableTextCell

        public override int CalculateHeight(Graphics graphics)
        {
            var height = base.CalculateHeight(graphics);

            if (image == null)
            {
                return height;
            }

            switch (ImageLayoutSettings.ImageLayout)
            {
                case ImageLayout.Left:
                    // Side by side, the cell is as tall as the taller of the text and the padded
                    // image.
                    height = Math.Max(height, GetImageLayout(LocalWidth).Height + CellPadding.Top + CellPadding.Bottom);
                    break;
                case ImageLayout.Top:
                    // Stacked, the spacing and image height are added to the text height measured
                    // across the full inner width.
                    height += ImageLayoutSettings.ImageSpacing + GetImageLayout(LocalWidth).Height;
                    break;
            }

            return height;
        }

        public override int CalculateWidth(Graphics graphics, int maxWidth)
        {
            var width = base.CalculateWidth(graphics, maxWidth);

            if (image == null)
            {
                return width;
            }

            switch (ImageLayoutSettings.ImageLayout)
            {
                case ImageLayout.Left:
                    width += ImageLayoutSettings.ImageSpacing + GetImageLayout(LocalWidth).Width;
                    break;
                case ImageLayout.Top:
                    // Above the text, the image is fitted to the limit minus padding. With
                    // maxWidth 0 and padding 10 on each side, the fit width is clamped to 0, so
                    // the image adds nothing beyond the 20 of padding.
                    width = Math.Max(width, GetImageLayout(maxWidth - CellPadding.Left - CellPadding.Right).Width + CellPadding.Left + CellPadding.Right);
                    break;
            }

            return width;
        }

        public override void Draw(Graphics graphics)
        {
            if (image != null)
            {
                graphics.DrawImage(image, GetImageLayout(LocalWidth));
            }
            base.Draw(graphics);
        }

        public override SplitSection FindVerticalSplitSection(int location, Graphics graphics)
        {
            // With the image beside the text, the cell is never split.
            if (ImageLayoutSettings.ImageLayout == ImageLayout.Left)
            {
                return new SplitSection();
            }
            
            var result = base.FindVerticalSplitSection(location, graphics);
            if (result.IsEmpty)
            {
                var imageLayout = GetImageLayout(LocalWidth);
                // If the text offers no split and the location lies at or below the image's
                // bottom, measured from the cell top, the split goes into the spacing gap between
                // image and text.
                if (imageLayout.Height > 0 && location >= imageLayout.Bottom - Top)
                {
                    result.From = imageLayout.Bottom - Top;
                    result.To = result.From + ImageLayoutSettings.ImageSpacing;
                }
            }

            return result;
        }

        #endregion

        #region Private

        private Rectangle GetImageLayout(int maxWidth)
        {
            var rectLeft = LocalLeft;
            var rectTop = LocalTop;
            if (image == null)
            {
                return new Rectangle(rectLeft, rectTop, 0, 0);
            }

            // For the left layout, spacing is removed before fitting the image, and the result is
            // floored at zero.
            var maxImageWidth = maxWidth;
            switch (ImageLayoutSettings.ImageLayout)
            {
                case ImageLayout.Left:
                    maxImageWidth -= ImageLayoutSettings.ImageSpacing;
                    break;
                case ImageLayout.Top:
                    break;
            }
            if (maxImageWidth < 0) maxImageWidth = 0;
            // An image narrower than the limit keeps its natural size; otherwise it is scaled to
            // the limit keeping its aspect ratio, so 800 by 600 fitted to 400 becomes 400 by 300
            // after integer division.
            if (image.Width < maxImageWidth)
            {
                return new Rectangle(rectLeft, rectTop, image.Width, image.Height);
            }

            var imageHeight = image.Height*maxImageWidth/image.Width;
            return new Rectangle(rectLeft, rectTop, maxImageWidth, imageHeight);
        }

        protected override Rectangle GetTextLayout()
        {
            var textLayout = base.GetTextLayout();
            if (image == null)
            {
                return textLayout;
            }

            var imageLayout = GetImageLayout(LocalWidth);
            switch (ImageLayoutSettings.ImageLayout)
            {
                case ImageLayout.Left:
                    // Text starts after the image plus spacing and takes the rest of the inner
                    // width at full inner height.
                    textLayout = new Rectangle(imageLayout.Right + ImageLayoutSettings.ImageSpacing, LocalTop, LocalRight - imageLayout.Right - ImageLayoutSettings.ImageSpacing, LocalHeight);
                    break;
                case ImageLayout.Top:
                    // Text starts below the image plus spacing and takes the remaining inner
                    // height at full inner width.
                    textLayout = new Rectangle(LocalLeft, imageLayout.Bottom + ImageLayoutSettings.ImageSpacing, LocalWidth, LocalBottom - imageLayout.Bottom - ImageLayoutSettings.ImageSpacing);
                    break;
            }

            return textLayout;
        }
        
        #endregion

        #endregion

        #region Fields

        private readonly Image image;

        #endregion

    }
}
