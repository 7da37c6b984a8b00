/*
 * Changes banded-view resizing so that after a width-correcting resize, every column to the right
 * in the same band row goes back to its header width. The band row and its column list are not
 * public in DevExpress, so they are read by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace Melnotro.BOM.Common.UI.Controls
{
    public class BandedViewColumnsLayoutCalculatorEx : BandedViewColumnsLayoutCalculator
    {
        private static PropertyInfo BandRowInfo { get; } = typeof(BaseColumn).GetProperty("BandRow", BindingFlags.Instance | BindingFlags.NonPublic);

        protected List<ColumnBase> GetBandRowColumns(BaseColumn column)
        {
            var bandRow = BandRowInfo.GetValue(column);
            // Null when the column has no band row or its Columns value is not a List<ColumnBase>.
            return bandRow?.GetType().GetProperty("Columns").GetValue(bandRow) as List<ColumnBase>;
        }

        protected void SetColumnActualWidth(BaseColumn column, double newWidth)
        {
            column.Width = newWidth;
        }

        public BandedViewColumnsLayoutCalculatorEx(GridViewInfo viewInfo)
            : base(viewInfo)
        {
        }

        protected override void ApplyResizeCore(BaseColumn resizeColumn, double newWidth, double maxWidth, double indentWidth, bool correctWidths)
        {
            base.ApplyResizeCore(resizeColumn, newWidth, maxWidth, indentWidth, correctWidths);
            if (!correctWidths)
            {
                return;
            }
            var columns = this.GetBandRowColumns(resizeColumn);
            if (columns == null)
            {
                return;
            }
            foreach (var column in columns)
            {
                // Only later columns change; resizing VisibleIndex 1 in a row holding 0 to 3
                // resets columns 2 and 3.
                if (column.VisibleIndex <= resizeColumn.VisibleIndex)
                {
                    continue;
                }
                this.SetColumnActualWidth(column, this.GetColumnHeaderWidth(column));
            }
        }
    }
}
