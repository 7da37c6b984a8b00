// The data model's event contract that SchDataDataObjectImportExportEvent implements; its handlers read the event through it.
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataDataObjectImportExportEvent : ISchDataEvent
    {
        ISchDataObject GetDataObject();
        TUnitSystem GetUnitSystem();
        int GetMinorVersion();
        void SetDataObject(ISchDataObject argValue);
    }
}
