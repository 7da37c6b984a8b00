// The data model's event contract that SchDataDataObjectDestroyingEvent implements; its handlers read the event through it.
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataDataObjectDestroyingEvent : ISchDataEvent
    {
        ISchDataObject GetDataObject();
        void SetDataObject(ISchDataObject argValue);
    }
}
