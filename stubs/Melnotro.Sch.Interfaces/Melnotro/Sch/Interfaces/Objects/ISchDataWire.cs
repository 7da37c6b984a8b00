// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataWire.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataWire : ISchDataPolyline
    {
    }
}
