// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataComplexText.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataComplexText : ISchDataLabel
    {
        bool GetIsHidden();
    }
}
