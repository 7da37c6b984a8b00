// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataSplice.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataSplice
    {
        void SetStyle(TSpliceObjectStyle value);
    }
}
