// The data model's event contract that SchDataAddComponentSimImplementationEvent implements; its handlers read the event through it.
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataAddComponentSimImplementationEvent : ISchDataEvent
    {
        ISchDataComponent GetComponent();
        string GetSimulationDefaults();
        string GetSimulationFile();
        string GetSimulationModel();
        string GetSimulationNetlist();
        string GetSimulationPins();
        string GetSimulationType();
    }
}
