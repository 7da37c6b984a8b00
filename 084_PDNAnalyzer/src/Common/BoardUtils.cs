using System.Collections.Generic;

namespace PDNAnalyzer.Common
{
    internal static class BoardUtils
    {
        /// <summary>
        /// Half the side of the square zoomed to around a place, in board coordinates.
        /// </summary>
        private const int ZoomRange = 2000000;

        /// <summary>
        /// Zooms the board view to the square around the point.
        /// </summary>
        public static void ZoomAround(IPCB_Board board, int x, int y)
        {
            board.GraphicalView_ZoomOnRect(x - ZoomRange, y - ZoomRange, x + ZoomRange, y + ZoomRange);
        }

        /// <summary>
        /// The via or pad at the point whose layers reach from the start layer to the end layer (in the order of
        /// the layer stack, given by V7 layer ID); a pad reaches every layer. Null when there is none.
        /// </summary>
        public static IPCB_Primitive FindViaOrPadByCoords(IPCB_Board board, int x, int y, IPCB_LayerObject startLayer, IPCB_LayerObject endLayer, Dictionary<uint, int> layerIdStack)
        {
            IPCB_SpatialIterator iterator = board.SpatialIterator_Create();
            iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eViaObject, TObjectId.ePadObject));
            iterator.AddFilter_Area(x - 2, y - 2, x + 2, y + 2);
            IPCB_Primitive found = null;
            for (IPCB_Primitive primitive = iterator.FirstPCBObject(); primitive != null && found == null; primitive = iterator.NextPCBObject())
            {
                var via = primitive as IPCB_Via;
                if (via == null || Spans(layerIdStack, via.GetState_LowLayer().ID, via.GetState_HighLayer().ID, startLayer.V7_LayerID().ID, endLayer.V7_LayerID().ID))
                {
                    found = primitive;
                }
            }
            board.SpatialIterator_Destroy(ref iterator);
            return found;
        }

        private static bool Spans(Dictionary<uint, int> stack, uint low, uint high, uint start, uint end)
        {
            int from, to, first, last;
            if (!stack.TryGetValue(low, out from) || !stack.TryGetValue(high, out to) || !stack.TryGetValue(start, out first) || !stack.TryGetValue(end, out last))
            {
                return false;
            }
            return System.Math.Min(from, to) <= System.Math.Min(first, last) && System.Math.Max(from, to) >= System.Math.Max(first, last);
        }
    }
}
