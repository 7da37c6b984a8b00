// Stand-in for the host's Melnotro.Edp.Classes.DataHelpers.PcbHelperService: layer look-ups on a board's layer stack.
using System.Collections.Generic;
using RT_PCB;

namespace Melnotro.Edp.Classes.DataHelpers
{
    public class PcbHelperService
    {
        public IEnumerable<IPCB_LayerObject> GetSignalLayers(IPCB_Board board)
        {
            return GetLayers(board, TLayerClassID.eLayerClass_Signal);
        }

        public IEnumerable<IPCB_LayerObject> GetInternalPlaneLayers(IPCB_Board board)
        {
            return GetLayers(board, TLayerClassID.eLayerClass_InternalPlane);
        }

        private static IEnumerable<IPCB_LayerObject> GetLayers(IPCB_Board board, TLayerClassID layerClass)
        {
            var layers = new List<IPCB_LayerObject>();
            var stack = board?.GetState_LayerStack();
            for (var layer = stack?.First(layerClass); layer != null; layer = stack.Next(layerClass, layer))
            {
                layers.Add(layer);
            }

            return layers;
        }
    }
}
