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
    }
}
