// Stand-in for the host's interop interface RT_PCB.IPCB_Pad2.
namespace RT_PCB
{
    public interface IPCB_Pad2 : IPCB_Pad
    {
        int GetState_CornerRadiusOnLayer(Basic.TV7_Layer layer);
        double GetState_CRPercentageOnLayer(Basic.TV7_Layer layer);
    }
}
