// Stand-in for the host's interop interface SCHInterfaces.INoERC.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface INoERC : IGraphicalObject
    {
        bool GetIsActive();
        bool GetSuppressAll();
        TNoERCSymbol GetSymbol();
        TRotationBy90 GetOrientation();
        void SetSuppressAll(bool value);
        void RemoveErrorKindSetToSuppress(string errorKind);
        void RemoveConnectionPairSetToSuppress(string connectionPair);
    }
}
