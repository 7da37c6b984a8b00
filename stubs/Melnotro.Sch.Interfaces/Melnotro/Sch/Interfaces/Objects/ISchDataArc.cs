// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataArc.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataArc : ISchDataGraphicalObject
    {
        double GetStartAngle();
        double GetEndAngle();
        int GetRadius();
    }
}
