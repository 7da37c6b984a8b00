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
    }
}
