// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessConnector.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchHarnessConnector : IGraphicalObject
    {
        bool GetState_HideHarnessConnectorType();
        int GetState_PrimaryConnectionPosition();
        TLeftRightSide GetState_Side();
        bool IsVertical();
        TLocation GetState_MasterEntryLocation();
        int GetState_XSize();
        int GetState_YSize();
        TSize GetState_LineWidth();
        int GetState_ArcRadius();
        bool GetState_HighlightBrace();
        uint GetState_HighlightColor();
    }
}
