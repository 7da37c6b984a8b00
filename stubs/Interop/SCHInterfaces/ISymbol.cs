// Stand-in for the host's interop interface SCHInterfaces.ISymbol.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISymbol
    {
        TSize GetState_LineWidth();
        int GetState_ScaleFactor();
        TIeeeSymbol GetState_Symbol();
        TRotationBy90 GetState_Orientation();
        bool GetState_IsMirrored();
    }
}
