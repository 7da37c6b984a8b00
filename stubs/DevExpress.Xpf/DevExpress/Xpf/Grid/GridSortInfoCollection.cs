// Stand-in for DevExpress.Xpf.Grid.GridSortInfoCollection: the grid's sort order.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class GridSortInfoCollection : ObservableCollection<GridSortInfo>
    {
        /// <summary>Replaces the whole sort order.</summary>
        public void Assign(IList<GridSortInfo> source)
        {
            Clear();
            foreach (var info in source)
                Add(info);
        }
    }
}
