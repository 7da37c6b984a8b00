// The data model's event contract that SchDataAfterImportDocumentEvent implements; its handlers read the event through it.
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataAfterImportDocumentEvent : ISchDataEvent
    {
        ISchDataObjectList GetAdditionalDataObjectList();
        ISchDataObjectList GetBaseDataObjectList();
        ISchDataDocument GetDocument();
    }
}
