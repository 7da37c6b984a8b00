// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataNoERC.
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataNoERC : ISchDataGraphicalObject
    {
        TRotationBy90 GetOrientation();
        bool GetIsActive();
        bool GetSuppressAll();
        string GetStrErrorKindSetToSuppress();
        string GetStrConnectionPairsToSuppress();
    }
}
