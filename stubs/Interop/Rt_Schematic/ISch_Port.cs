// Stand-in for the host's interop interface Rt_Schematic.ISch_Port.
namespace Rt_Schematic
{
    public interface ISch_Port : ISch_ParametrizedGroup
    {
        int GetState_Width();
        int GetState_FontId();
        int GetState_Height();
        TSize GetState_BorderWidth();
        THorizontalAlign GetState_Alignment();
        void SetState_TextColor(uint value);
        TPortArrowStyle GetState_Style();
        TPortIO GetState_IOType();
        bool GetState_AutoSize();
        string GetState_HarnessType();
        uint GetState_TextColor();
        string GetState_Name();
    }
}
