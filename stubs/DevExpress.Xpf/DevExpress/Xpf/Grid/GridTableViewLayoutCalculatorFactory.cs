// Stand-in for DevExpress.Xpf.Grid.GridTableViewLayoutCalculatorFactory: makes the layout calculator of a table view.
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    public class GridTableViewLayoutCalculatorFactory
    {
        public virtual ColumnsLayoutCalculator CreateCalculator(GridViewInfo viewInfo, bool autoWidth) =>
            new BandedViewColumnsLayoutCalculator(viewInfo);
    }
}
