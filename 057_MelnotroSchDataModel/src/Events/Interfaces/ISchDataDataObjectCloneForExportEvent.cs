// The data model's event contract that SchDataDataObjectCloneForExport implements; its handlers read the event through it.
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataDataObjectCloneForExportEvent : ISchDataEvent
    {
        ISchDataObject GetDestinationDataObject();
        ISchDataObject GetSourceDataObject();
        void SetDestinationDataObject(ISchDataObject argValue);
    }
}
