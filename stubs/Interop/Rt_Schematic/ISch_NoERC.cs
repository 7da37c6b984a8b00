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
        bool GetSuppressAll();
        void SetSuppressAll(bool value);
        void SetStrConnectionPairsToSuppress(string value);
        void SetStrErrorKindSetToSuppress(string value);
        bool Import_FromUser_MultipleNoErc(RT_SafeInterfaceList.ISafeInterfaceList noErcList);
        void SetOrientation(TRotationBy90 value);
        void SetSymbol(TNoERCSymbol value);
        void SetIsActive(bool value);
    }
}
