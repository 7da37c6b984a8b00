// Stand-in for the host's interop interface Rt_Schematic.ISch_TextFrame.
namespace Rt_Schematic
{
    public interface ISch_TextFrame : ISch_Rectangle
    {
        int GetState_FontId();
        THorizontalAlign GetState_Alignment();
        int GetState_TextMargin();
        bool GetState_ClipToRect();
        bool GetState_ShowBorder();
        string GetState_Text();
        bool GetState_WordWrap();
        void SetState_Text(string value);
        void SetState_FontId(int value);
        uint GetState_TextColor();
        void SetState_TextColor(uint value);
        void SetState_Alignment(THorizontalAlign value);
        void SetState_TextMargin(int value);
        void SetState_ShowBorder(bool value);
        void SetState_WordWrap(bool value);
        void SetState_ClipToRect(bool value);
    }
}
