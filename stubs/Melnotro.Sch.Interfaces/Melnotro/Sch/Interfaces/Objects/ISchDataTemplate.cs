// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataTemplate.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataTemplate
    {
        void SetFileName(string argValue);
        void SetIsAccessible(bool argValue);
    }
}
