// Stand-in for the host's interop interface Rt_Schematic.ISch_Symbol.
namespace Rt_Schematic
{
    public interface ISch_Symbol : ISch_GraphicalObject
    {
        TRotationBy90 GetState_Orientation();
        TIeeeSymbol GetState_Symbol();
        int GetState_ScaleFactor();
        TSize GetState_LineWidth();
        ISch_BasicContainer GetState_SchBasicContainer();
        void SetState_Orientation(TRotationBy90 value);
        void SetState_Symbol(TIeeeSymbol value);
        void SetState_ScaleFactor(int value);
        void SetState_LineWidth(TSize value);
    }
}
