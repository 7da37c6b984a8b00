// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataPin.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataPin : ISchDataGraphicalObject
    {
        int GetOwnerPartId();
        byte GetOwnerPartDisplayMode();
        bool GetIsHidden();
        int GetPinLength();
        TRotationBy90 GetOrientation();
    }
}
