// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessEntry.
namespace Rt_Schematic
{
    public interface ISch_HarnessEntry : ISch_GraphicalObject
    {
        TBusTextStyle GetState_TextStyle();
        int GetState_DistanceFromTop();
        string GetState_HarnessType();
        string GetState_Name();
        int GetState_TextFontID();
        void SetState_TextFontID(int value);
        uint GetState_TextColor();
        void SetState_TextColor(uint value);
        void SetState_Name(string value);
        void SetState_HarnessType(string value);
        void SetState_DistanceFromTop(int value);
        void SetState_TextStyle(TBusTextStyle value);
    }
}
