/*
 * Pairs where a cell's image sits relative to its text, such as left of it or above it, with the
 * spacing between them in cell coordinate units.
 */
namespace Melnotro.Comments.Exporter.Report
{
    public class ImageLayoutSettings
    {
        #region Constructors

        public ImageLayoutSettings(ImageLayout layout, int spacing)
        {
            ImageLayout = layout;
            ImageSpacing = spacing;
        }

        #endregion
        #region Properties

        public ImageLayout ImageLayout { get; set; }
        public int ImageSpacing { get; set; }

        #endregion
    }
}
