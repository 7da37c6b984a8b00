// The data model's event contract that SchDataUpdateComponentListEvent implements; its handlers read the event through it.
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataUpdateComponentListEvent : ISchDataEvent
    {
        ISchDataObjectList GetComponentList();
        ISchDataDocument GetDocument();
    }
}
