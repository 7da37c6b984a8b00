/*
 * Wraps the pen used for drawn shapes; a line row takes both its stroke and its height from it.
 */
using System.Drawing;

namespace Melnotro.Comments.Exporter.Report
{
    public class ShapeDrawSettings
    {
        #region Constructors

        public ShapeDrawSettings(Pen pen)
        {
            Pen = pen;
        }

        #endregion

        #region Properties

        public Pen Pen { get; set; }

        #endregion
    }
}
