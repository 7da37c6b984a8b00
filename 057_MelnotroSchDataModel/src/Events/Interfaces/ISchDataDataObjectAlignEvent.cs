// The data model's event contract that SchDataDataObjectAlignEvent implements; its handlers read the event through it.
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataDataObjectAlignEvent : ISchDataEvent
    {
        ISchDataObject GetDataObject();
        ISchDataObject GetDataObjectOwner();
    }
}
