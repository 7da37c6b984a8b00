// The data model's event contract that SchDataDataObjectCreatingEvent implements; its handlers read the event through it.
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataDataObjectCreatingEvent : ISchDataEvent
    {
        int GetBinCode();
        ISchDataObject GetDataObject();
        TUnitSystem GetUnitSystem();
        void SetDataObject(ISchDataObject argValue);
    }
}
