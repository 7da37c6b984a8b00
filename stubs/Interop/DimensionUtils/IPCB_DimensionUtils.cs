// Stand-in for the host's interop interface DimensionUtils.IPCB_DimensionUtils.
namespace DimensionUtils
{
    public interface IPCB_DimensionUtils
    {
        string GetDimensionDistanceFormattedString(RT_PCB.IPCB_Dimension dimension);
        string GetDistanceFormatString(RT_PCB.IPCB_Dimension dimension, string format);
        string GetDimensionAngleFormattedString(RT_PCB.IPCB_Dimension dimension);
        string GetAngleFormatString(RT_PCB.IPCB_Dimension dimension, string format);
    }
}
