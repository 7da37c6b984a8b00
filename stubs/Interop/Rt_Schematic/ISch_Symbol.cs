// Stand-in for the host's interop interface Rt_Schematic.ISch_Symbol.
namespace Rt_Schematic
{
    public interface ISch_Symbol : ISch_GraphicalObject
    {
        TRotationBy90 GetState_Orientation();
        TIeeeSymbol GetState_Symbol();
        int GetState_ScaleFactor();
        TSize GetState_LineWidth();
    }
}
