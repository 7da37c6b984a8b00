/*
 * Orders columns by ascending VisibleIndexEx. A pair where either column is not a GridColumnEx
 * compares as equal, as do columns with equal indices, so this comparer gives plain columns no
 * order.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    public class ColumnComparer : IComparer<ColumnBase>
    {
        public int Compare(ColumnBase firstColumn, ColumnBase secondColumn)
        {
            GridColumnEx firstColumnEx = firstColumn as GridColumnEx;
            GridColumnEx secoundColumnEx = secondColumn as GridColumnEx;
            if (firstColumnEx == null || secoundColumnEx == null)
            {
                return 0;
            }
            if (firstColumnEx.VisibleIndexEx == secoundColumnEx.VisibleIndexEx)
            {
                return 0;
            }
            if (firstColumnEx.VisibleIndexEx < secoundColumnEx.VisibleIndexEx)
            {
                return -1;
            }
            return 1;
        }
    }
}
