// Stand-in for DevExpress.Xpf.Grid.Native.BandedViewBandHeaderDropTargetFactory: makes the drop target of a banded view's header panel.
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid.Native
{
    public class BandedViewBandHeaderDropTargetFactory
    {
        public FixedStyle FixedStyle { get; set; }

        public IDropTarget CreateDropTarget(Panel panel) => CreateDropTargetCore(panel);

        protected virtual IDropTarget CreateDropTargetCore(Panel panel) => new BandedViewBandHeadersDropTarget(panel, FixedStyle);
    }
}
