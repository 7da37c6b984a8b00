// The data model's event contract that SchDataFillAutoJunctionListEvent implements; its handlers read the event through it.
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataFillAutoJunctionListEvent : ISchDataEvent
    {
        ISchDataVertices GetList();
        ISchDataDocument GetDocumentObject();
    }
}
