/*
 * Keeps a custom band sort order in step with header drag-and-drop in a banded grid. The factory
 * gives the grid a drop target whose MoveBandColumn lets the base class move the band first. It
 * then compares the band's visible index before and after the move. Finally it walks the bands
 * ordered by BandSortIndex and swaps sort indices, so the moved band sits next to its nearest
 * visible neighbour. A column that is not a SortableGridControlBand, or a grid that is not a
 * GridControl, gets only the base move.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    public class BandedViewColumnHeaderDropTargetFactoryEx : BandedViewBandHeaderDropTargetFactory
    {
        /// <summary>
        /// Passes this factory's FixedStyle on to the drop target it creates.
        /// </summary>
        protected override IDropTarget CreateDropTargetCore(Panel panel)
        {
            return new BandedViewBandHeadersDropTargetEx(panel, FixedStyle);
        }
    }

    public class BandedViewBandHeadersDropTargetEx : BandedViewBandHeadersDropTarget
    {
        public BandedViewBandHeadersDropTargetEx(Panel panel, FixedStyle fixedStyle)
            : base(panel, fixedStyle)
        {
        }

        protected override void MoveBandColumn(BaseColumn sourceColumn, BaseGridHeader targetHeader, Point point, HeaderPresenterType moveFrom)
        {
            var sortableBand = sourceColumn as SortableGridControlBand;
            if (sortableBand != null)
            {
                var gridControl = base.Grid as GridControl;
                if (gridControl != null)
                {
                    // The drag direction is known only by comparing the visible index before and
                    // after the base move. Equal indices take the forward branch.
                    int sourceBandStartVisibleIndex = sourceColumn.VisibleIndex;
                    base.MoveBandColumn(sourceColumn, targetHeader, point, moveFrom);
                    int sourceVisibleIndexAfterMoved = sourceColumn.VisibleIndex;

                    // The array order is fixed by the sort indices as they stand now. The swaps
                    // below change BandSortIndex values but not this order.
                    var sortedByIndexBands = gridControl.Bands.OfType<SortableGridControlBand>()
                        .OrderBy(x => x.BandSortIndex).ToArray();
                    if (sourceBandStartVisibleIndex > sourceVisibleIndexAfterMoved)
                    {
                        // Moved left: the destination is the nearest visible band before the new
                        // position. Walking backwards, each swap trades the moved band's sort
                        // index with the next lower one until the destination is reached, so the
                        // band ends just after it. Example: A0 B1 C2 D3 with D dropped between A
                        // and B; D swaps with C, then with B, giving A0 D1 B2 C3.
                        var destination = GetNearestColumnBand(sortedByIndexBands, sortableBand, false);
                        foreach (
                            var band in
                                sortedByIndexBands.Reverse()
                                    .SkipWhile(x => x != sortableBand))
                        {
                            // The first band visited is the moved band itself, so its swap changes
                            // nothing. When destination is null, the walk runs to the first band
                            // and the moved band takes the lowest index.
                            if (band == destination)
                            {
                                break;
                            }
                            SwapIndexes(sortableBand, band);
                        }
                    }
                    else
                    {
                        // Moved right or not at all: this mirrors the branch above but walks
                        // forwards, so the band ends just before the nearest visible band after
                        // it. Example: A0 B1 C2 D3 with A dropped between C and D gives B0 C1 A2
                        // D3.
                        var destination = GetNearestColumnBand(sortedByIndexBands, sortableBand, true);
                        foreach (
                            var band in
                                sortedByIndexBands.SkipWhile(x => x != sortableBand))
                        {
                            if (band == destination)
                            {
                                break;
                            }
                            SwapIndexes(sortableBand, band);
                        }
                    }
                    return;
                }
            }
            base.MoveBandColumn(sourceColumn, targetHeader, point, moveFrom);
        }

        /// <summary>
        /// Exchanges the two sort indices, so the set of indices in use stays the same.
        /// </summary>
        private void SwapIndexes(SortableGridControlBand source, SortableGridControlBand destination)
        {
            int sortIndexTmp = source.BandSortIndex;
            source.BandSortIndex = destination.BandSortIndex;
            destination.BandSortIndex = sortIndexTmp;
        }

        /// <summary>
        /// Probes visible indices one step at a time from startColumn's index in the given
        /// direction and returns the first visible band found. Example: start 3 going forward
        /// probes 4, 5 and so on, up to the array length.
        /// </summary>
        private SortableGridControlBand GetNearestColumnBand(SortableGridControlBand[] bandsCollection, SortableGridControlBand startColumn, bool isForwardDirection)
        {
            var visibleColumns = bandsCollection.Where(x => x != startColumn).Where(x => x.Visible).ToArray();
            int startIndex = startColumn.VisibleIndex;
            if (isForwardDirection)
            {
                int currentIndex = startIndex + 1;
                while (currentIndex < bandsCollection.Length)
                {
                    var result = visibleColumns.FirstOrDefault(x => x.VisibleIndex == currentIndex);
                    if (result == null)
                    {
                        currentIndex++;
                        continue;
                    }
                    return result;
                }
            }
            else
            {
                int currentIndex = startIndex - 1;
                while (currentIndex >= 0)
                {
                    var result = visibleColumns.FirstOrDefault(x => x.VisibleIndex == currentIndex);
                    if (result == null)
                    {
                        currentIndex--;
                        continue;
                    }
                    return result;
                }
            }
            // Reached when no band exists in that direction. Returns another visible band sharing
            // the start index, or null, which lets the caller's walk run to the end.
            return visibleColumns.FirstOrDefault(x => x.VisibleIndex == startIndex);
        }
    }
}
