// The data model's event contract that SchDataImportExportEvent implements; its handlers read the event through it.
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataImportExportEvent : ISchDataEvent
    {
        TFileFormatVersion GetVersion();
    }
}
