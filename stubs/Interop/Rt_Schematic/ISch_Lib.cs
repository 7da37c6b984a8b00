// Stand-in for the host's interop interface Rt_Schematic.ISch_Lib.
namespace Rt_Schematic
{
    public interface ISch_Lib : ISch_Document
    {
        bool GetState_AlwaysShowCD();
        bool GetState_ShowHiddenPins();
        ISch_Component GetState_CurrentSchComponent();
        void SetState_AlwaysShowCD(bool value);
        void SetState_ShowHiddenPins(bool value);
        void TransferComponentsPrimitivesBackFromEditor();
        void TransferComponentsPrimitivesToEditor();
        bool GetState_IsSingleComponentMode();
        void SetState_CurrentSchComponentLibReference(string value);
    }
}
