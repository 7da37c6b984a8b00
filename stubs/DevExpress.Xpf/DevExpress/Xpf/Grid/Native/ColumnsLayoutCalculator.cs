// Stand-in for DevExpress.Xpf.Grid.Native.ColumnsLayoutCalculator: resizes columns.
namespace DevExpress.Xpf.Grid.Native
{
    public class ColumnsLayoutCalculator
    {
        public ColumnsLayoutCalculator(GridViewInfo viewInfo) => ViewInfo = viewInfo;

        public GridViewInfo ViewInfo { get; }

        public void ApplyResize(BaseColumn resizeColumn, double newWidth, double maxWidth, double indentWidth, bool correctWidths) =>
            ApplyResizeCore(resizeColumn, newWidth, maxWidth, indentWidth, correctWidths);

        protected virtual void ApplyResizeCore(BaseColumn resizeColumn, double newWidth, double maxWidth, double indentWidth, bool correctWidths)
        {
            resizeColumn.Width = System.Math.Min(newWidth, maxWidth);
        }
    }
}
