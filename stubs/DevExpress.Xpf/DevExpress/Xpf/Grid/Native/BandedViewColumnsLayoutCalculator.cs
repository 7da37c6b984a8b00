// Stand-in for DevExpress.Xpf.Grid.Native.BandedViewColumnsLayoutCalculator: lays out columns in bands.
namespace DevExpress.Xpf.Grid.Native
{
    public class BandedViewColumnsLayoutCalculator : ColumnsLayoutCalculator
    {
        public BandedViewColumnsLayoutCalculator(GridViewInfo viewInfo) : base(viewInfo)
        {
        }

        protected double GetColumnHeaderWidth(BaseColumn column) => column.Width;
    }
}
