/*
 * Orders bands by ascending BandSortIndex. A pair where either band is not a
 * SortableGridControlBand compares as equal (0), so this comparer gives such bands no order.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    public class ColumnBandComparer : IComparer<BandBase>
    {
        public int Compare(BandBase firstBand, BandBase secondBand)
        {
            SortableGridControlBand firstColumn = firstBand as SortableGridControlBand;
            SortableGridControlBand secoundColumn = secondBand as SortableGridControlBand;
            if (firstColumn == null || secoundColumn == null)
            {
                return 0;
            }
            if (firstColumn.BandSortIndex == secoundColumn.BandSortIndex)
            {
                return 0;
            }
            if (firstColumn.BandSortIndex < secoundColumn.BandSortIndex)
            {
                return -1;
            }
            return 1;
        }
    }
}
