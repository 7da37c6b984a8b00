// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSheetEntry.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetEntry : ISchDataBasicEntry
    {
        void SetStyle(TPortArrowStyle argValue);
        void SetIOType(TPortIO argValue);
        TPortIO GetIOType();
        void SetArrowKind(TArrowKind argValue);
        void SetSide(TLeftRightSide value);
    }
}
