// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessConnector.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchHarnessConnector
    {
        bool GetState_HideHarnessConnectorType();
        int GetState_PrimaryConnectionPosition();
        TLeftRightSide GetState_Side();
        bool IsVertical();
        TLocation GetState_MasterEntryLocation();
    }
}
