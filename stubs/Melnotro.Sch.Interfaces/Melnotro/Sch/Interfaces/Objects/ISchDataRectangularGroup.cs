// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataRectangularGroup.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRectangularGroup : ISchDataGraphicalObject
    {
        void SetYSize(int argValue);
        void SetXSize(int argValue);
        int GetXSize();
        int GetYSize();
    }
}
