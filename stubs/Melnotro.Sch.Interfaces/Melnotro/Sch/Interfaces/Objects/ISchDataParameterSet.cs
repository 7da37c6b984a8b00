// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataParameterSet.
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataParameterSet : ISchDataGraphicalObject
    {
        TRotationBy90 GetOrientation();
    }
}
