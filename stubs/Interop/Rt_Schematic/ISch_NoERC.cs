// Stand-in for the host's interop interface Rt_Schematic.ISch_NoERC.
namespace Rt_Schematic
{
    public interface ISch_NoERC : ISch_GraphicalObject
    {
        TRotationBy90 GetOrientation();
        string GetStrSuppressableErrors();
        bool GetIsActive();
        TNoERCSymbol GetSymbol();
        string GetStrConnectionPairsToSuppress();
        string GetStrErrorKindSetToSuppress();
    }
}
