/*
 * A table column with a kind, a horizontal position and the cells whose content should size it.
 * CalculateWidth reports the widest of those cells under the given limit, or 0 when none are
 * registered, but leaves setting Width to the caller. Right follows Left and Width, and Clear
 * removes only the registered cells.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableColumn
    {
        #region Constructors

        public ReportTableColumn(ReportTableColumnKind kind)
        {
            Kind = kind;
            CellsForAutosize = new List<ReportTableCell>();
        }

        #endregion

        #region Properties

        public ReportTableColumnKind Kind { get; }

        public List<ReportTableCell> CellsForAutosize { get; }

        public int Left { get; set; }

        public int Width { get; set; }

        public int Right
        {
            get { return Left + Width; }
        }

        #endregion

        #region Methods

        #region Public

        public void Clear()
        {
            CellsForAutosize.Clear();
        }

        public int CalculateWidth(Graphics graphics, int maxWidth)
        {
            if (CellsForAutosize.Count == 0)
            {
                return 0;
            }
            return CellsForAutosize.Max(cell => cell.CalculateWidth(graphics, maxWidth));
        }

        #endregion
        #endregion
    }
}
