/*
 * Stacks child rows vertically in list order. Top and Bottom are the smallest Top and largest
 * Bottom among the children. Setting Top lays every child out one after another from that value,
 * so rows 20 and 30 high placed at 100 sit at 100 and 120 and the group ends at 150. With no
 * children, reading Top, Bottom or Height throws, because Min and Max fail on an empty sequence.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableRowGroup : ReportTableRow
    {
        #region Fields

        private List<ReportTableRow> rows = new List<ReportTableRow>();

        #endregion

        #region Properties

        public override int Bottom
        {
            get { return rows.Max(r => r.Bottom); }
        }

        public override int Height
        {
            get { return Bottom - Top; }
        }

        public override int Top
        {
            get { return rows.Min(r => r.Top); }
            set { UpdateTop(value); }
        }

        #endregion

        #region Methods

        #region Public

        public void Add(ReportTableRow row, bool fromStart = false)
        {
            // Adding a row repositions nothing; positions change on the next Top assignment or
            // CalculateAndApplyHeight.
            if (fromStart)
            {
                rows.Insert(0, row);
            }
            else
            {
                rows.Add(row);
            }
        }

        #endregion

        #region ReportTableRow

        public override void CalculateAndApplyHeight(Graphics graphics)
        {
            rows.ForEach(r => r.CalculateAndApplyHeight(graphics));
            // Children are resized first, then restacked from the current topmost child so their
            // new heights do not overlap.
            UpdateTop(Top);
        }

        public override int CalculateHeight(Graphics graphics)
        {
            return rows.Sum(r => r.CalculateHeight(graphics));
        }

        public override void Draw(Graphics graphics)
        {
            rows.ForEach(r => r.Draw(graphics));
        }

        public override void GatherHyperlinks(LocatedHyperlinkList hyperlinkList, Graphics graphics)
        {
            rows.ForEach(row => row.GatherHyperlinks(hyperlinkList, graphics));
        }
        #endregion
        #region Private

        private void UpdateTop(int top)
        {
            foreach (var row in rows)
            {
                row.Top = top;
                top += row.Height;
            }
        }

        #endregion
        #region Protected

        protected override void UpdateAfterClone()
        {
            base.UpdateAfterClone();
            // Replaces the list shared with the original by one holding a clone of each child.
            var rowsToClone = rows;
            rows = new List<ReportTableRow>();
            foreach (var row in rowsToClone)
            {
                rows.Add(row.Clone());
            }
        }

        #endregion

        #endregion
    }
}
