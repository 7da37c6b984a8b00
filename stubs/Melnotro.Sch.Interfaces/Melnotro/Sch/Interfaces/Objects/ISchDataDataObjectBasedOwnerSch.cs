// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataDataObjectBasedOwnerSch.
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataDataObjectBasedOwnerSch
    {
        ISchDataObject GetDataObject();
    }
}
