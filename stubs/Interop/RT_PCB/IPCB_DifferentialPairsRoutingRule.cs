// Stand-in for the host's interop interface RT_PCB.IPCB_DifferentialPairsRoutingRule.
namespace RT_PCB
{
    public interface IPCB_DifferentialPairsRoutingRule : IPCB_Rule
    {
        int GetState_PreferedWidthAtSubStack(Basic.TV7_Layer layer, string substackId);
        int GetState_MaxWidthAtSubStack(Basic.TV7_Layer layer, string substackId);
        int GetState_MinWidthAtSubStack(Basic.TV7_Layer layer, string substackId);
        int GetState_MaxGap(Basic.TV7_Layer layer);
        int GetState_MinGap(Basic.TV7_Layer layer);
    }
}
