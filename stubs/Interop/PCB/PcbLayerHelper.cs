// Stand-in for the host's interop helper PCB.PcbLayerHelper: the layers a drill pair spans.
namespace PCB
{
    public static class PcbLayerHelper
    {
        public static Basic.TV7_Layer GetState_LowLayerV7(RT_PCB.IPCB_DrillLayerPair pair) => pair.GetState_LowLayerV7();

        public static Basic.TV7_Layer GetState_HighLayerV7(RT_PCB.IPCB_DrillLayerPair pair) => pair.GetState_HighLayerV7();
    }
}
