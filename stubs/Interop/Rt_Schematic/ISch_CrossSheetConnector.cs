// Stand-in for the host's interop interface Rt_Schematic.ISch_CrossSheetConnector.
namespace Rt_Schematic
{
    public interface ISch_CrossSheetConnector : ISch_PowerObject
    {
        TCrossSheetConnectorStyle GetCrossSheetConnectorStyle();
    }
}
