// Stand-in for DevExpress.Xpf.Grid.Native.BandedViewBandHeadersDropTarget: drops a dragged band header onto another, moving the band there.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Grid.Native
{
    public class BandedViewBandHeadersDropTarget : IDropTarget
    {
        private readonly Panel panel;

        public BandedViewBandHeadersDropTarget(Panel panel, FixedStyle fixedStyle)
        {
            this.panel = panel;
        }

        /// <summary>The grid whose headers the panel holds.</summary>
        protected DataControlBase Grid => LayoutHelper.FindParentObject<DataControlBase>(panel);

        /// <summary>The band takes the place of the band whose header it is dropped on.</summary>
        protected virtual void MoveBandColumn(BaseColumn sourceColumn, BaseGridHeader targetHeader, Point point, HeaderPresenterType moveFrom)
        {
            if (targetHeader?.Column != null)
                sourceColumn.VisibleIndex = targetHeader.Column.VisibleIndex;
        }

        public void Drop(UIElement source, Point pt)
        {
            if (source is BaseGridHeader header && header.Column != null)
                MoveBandColumn(header.Column, panel.InputHitTest(pt) as BaseGridHeader, pt, HeaderPresenterType.Headers);
        }

        public void OnDragLeave()
        {
        }

        public void OnDragOver(UIElement source, Point pt)
        {
        }
    }
}
