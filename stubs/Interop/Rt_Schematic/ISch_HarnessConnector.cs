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
    }
}
