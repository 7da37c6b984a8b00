// Stand-in for the host's interop interface SCHInterfaces.ILabel.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ILabel
    {
        TRotationBy90 GetState_Orientation();
        TTextJustification GetState_Justification();
        bool GetState_IsMirrored();
    }
}
