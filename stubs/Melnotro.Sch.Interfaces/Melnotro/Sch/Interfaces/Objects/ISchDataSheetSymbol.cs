// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSheetSymbol.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetSymbol : ISchDataObject
    {
        void SetSheetName(ISchDataSheetName argValue);
        ISchDataSheetName GetSheetName();
        void SetOwnerContainerForFieldObjects();
    }
}
