// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessConnector.
namespace Rt_Schematic
{
    public interface ISch_HarnessConnector : ISch_RectangularGroup
    {
        int GetState_PrimaryConnectionPosition();
        bool GetState_HideHarnessConnectorType();
        string GetState_HarnessType();
        TSize GetState_LineWidth();
        void SetState_LineWidth(TSize value);
        void SetState_PrimaryConnectionPosition(int value);
        void SetState_HideHarnessConnectorType(bool value);
        void SetState_HarnessType(string value);
        TRotationBy90 GetState_Orientation();
        void SetState_Orientation(TRotationBy90 value);
        TBusTextStyle GetState_TextStyle();
        void SetState_TextStyle(TBusTextStyle value);
        void AddSchObject(ISch_BasicContainer schObject);
        void RemoveSchObject(ISch_BasicContainer container);
    }
}
