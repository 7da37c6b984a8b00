/*
 * Returns BandedViewColumnsLayoutCalculatorEx whenever the stock factory builds a banded
 * calculator, so banded views get its resize handling; any other calculator is returned as built.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace Melnotro.BOM.Common.UI.Controls
{
    public class GridTableViewLayoutCalculatorFactoryEx : GridTableViewLayoutCalculatorFactory
    {
        public override ColumnsLayoutCalculator CreateCalculator(GridViewInfo viewInfo, bool autoWidth)
        {
            var initial = base.CreateCalculator(viewInfo, autoWidth);
            if (!(initial is BandedViewColumnsLayoutCalculator))
            {
                return initial;
            }
            return new BandedViewColumnsLayoutCalculatorEx(viewInfo);
        }
    }
}
