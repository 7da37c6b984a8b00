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
        void SetState_FontId(int value);
        string GetState_NetNamesForPort();
        void SetState_HarnessType(string value);
        void SetState_Width(int value);
        void SetState_Height(int value);
        void SetState_Alignment(THorizontalAlign value);
        void SetState_BorderWidth(TSize value);
        void SetState_Style(TPortArrowStyle value);
        void SetState_Name(string value);
        void SetState_IOType(TPortIO value);
        void SetState_AutoSize(bool value);
        string GetState_CrossRef();
        void SetState_CrossRef(string value);
    }
}
