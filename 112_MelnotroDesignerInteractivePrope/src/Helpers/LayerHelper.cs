/*
 * Tests whether a layer is the board's route tool path layer by comparing IDs, and returns false
 * when the board reports ID zero.
 */
using RT_PCB;
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class LayerHelper
    {
        public static bool IsRouteToolPathLayer(this TV7_Layer layer, IPCB_Board board)
        {
            uint routeToolPathId = board.GetState_RouteToolPathLayer().ID;
            return routeToolPathId != 0 && layer.ID == routeToolPathId;
        }
    }
}
