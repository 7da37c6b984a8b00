/*
 * Wraps the grid's RowAllowEventArgs so a handler can stop a group from collapsing by setting
 * Allow to false.
 */
using DevExpress.Xpf.Grid;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class GridGroupCollapsing
{
    private readonly RowAllowEventArgs rowAllowEvent;


    public GridGroupCollapsing(RowAllowEventArgs rowAllowEvent)
    {
        this.rowAllowEvent = rowAllowEvent;
    }

    public void PerventCollapsing()
    {
        rowAllowEvent.Allow = false;
    }
}
