// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataLibrary.
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataLibrary : ISchDataDocument
    {
        ISchDataComponent GetCurrentComponent();
        ISchDataObjectList GetComponentList();
        void AddToListForSave(ISchDataObjectList baseList, ISchDataObjectList additionalList);
    }
}
