// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataRoundRectangle.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRoundRectangle : ISchDataRectangle
    {
        void SetCornerYRadius(int argValue);
        void SetCornerXRadius(int argValue);
    }
}
