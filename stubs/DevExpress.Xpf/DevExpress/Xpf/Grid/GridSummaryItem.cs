// Stand-in for DevExpress.Xpf.Grid.GridSummaryItem: a summary shown under a grid or its groups.
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }

        public GridSummaryItemAlignment Alignment { get; set; }

        public string DisplayFormat { get; set; }
    }
}
