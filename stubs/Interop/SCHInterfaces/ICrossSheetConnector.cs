// Stand-in for the host's interop interface SCHInterfaces.ICrossSheetConnector.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ICrossSheetConnector : ILabel
    {
        TCrossSheetConnectorStyle GetCrossSheetConnectorStyle();
    }
}
