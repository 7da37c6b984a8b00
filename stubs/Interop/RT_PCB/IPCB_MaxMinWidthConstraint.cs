// Stand-in for the host's interop interface RT_PCB.IPCB_MaxMinWidthConstraint.
namespace RT_PCB
{
    public interface IPCB_MaxMinWidthConstraint : IPCB_Rule
    {
        int GetState_FavoredWidthAtSubStack(Basic.TV7_Layer layer, string substackId);
        int GetState_MaxWidthAtSubStack(Basic.TV7_Layer layer, string substackId);
        int GetState_MinWidthAtSubStack(Basic.TV7_Layer layer, string substackId);
        int GetState_MinWidth(Basic.TV7_Layer layer);
        int GetState_MaxWidth(Basic.TV7_Layer layer);
        int GetState_FavoredWidth(Basic.TV7_Layer layer);
    }
}
