// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataGraphicalObject.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataGraphicalObject : ISchDataObject
    {
        int GetOwnerPartId();
        byte GetOwnerPartDisplayMode();
        TLocation GetLocation();
    }
}
