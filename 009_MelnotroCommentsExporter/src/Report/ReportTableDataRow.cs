/*
 * Table row made of cells, with height, drawing, hyperlinks and cloning each delegated to every
 * cell. The places where a page break may fall are the intersection of the sections each cell
 * allows.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Melnotro.Comments.Exporter.Report
{
    /// <summary>
    /// A row of cells, as high as its highest cell.
    /// </summary>
    public class ReportTableDataRow : ReportTableRow
    {
        public List<ReportTableCell> Cells { get; private set; } = new List<ReportTableCell>();

        public override int CalculateHeight(Graphics graphics)
        {
            // An empty row has height 0 rather than making Max throw. Example: cells 12 and 30
            // high give 30.
            return Cells.Select(cell => cell.CalculateHeight(graphics)).DefaultIfEmpty(0).Max();
        }

        public override void Draw(Graphics graphics)
        {
            Cells.ForEach(cell => cell.Draw(graphics));
        }

        /// <summary>
        /// The row can be cut only where every cell can.
        /// </summary>
        public override SplitSection FindVerticalSplitSection(int location, Graphics graphics)
        {
            SplitSection section = null;
            foreach (var cell in Cells)
            {
                var cellSection = cell.FindVerticalSplitSection(location, graphics);
                if (section == null)
                {
                    // The first cell's section becomes the starting value that later cells narrow.
                    section = cellSection;
                }
                else
                {
                    section.Intersect(cellSection);
                }
            }

            // A row with no cells gives an empty SplitSection.
            return section ?? new SplitSection();
        }

        public override void GatherHyperlinks(LocatedHyperlinkList hyperlinkList, Graphics graphics)
        {
            Cells.ForEach(cell => cell.GatherHyperlinks(hyperlinkList, graphics));
        }

        protected override void UpdateAfterClone()
        {
            base.UpdateAfterClone();
            // Cells are cloned and pointed back at this row, so the copy does not share cell
            // objects with the original.
            Cells = Cells.Select(cell => cell.Clone()).ToList();
            Cells.ForEach(cell => cell.Row = this);
        }
    }
}
