// Stand-in for the host's interop interface SCHInterfaces.INoERC.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface INoERC
    {
        bool GetIsActive();
        bool GetSuppressAll();
        TIeeeSymbol GetSymbol();
        TRotationBy90 GetOrientation();
    }
}
