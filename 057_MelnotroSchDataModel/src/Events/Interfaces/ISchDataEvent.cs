// The data model's event contract that SchDataEvent implements; its handlers read the event through it.

namespace Melnotro.Sch.DataModel.Events.Interfaces
{
    public interface ISchDataEvent
    {
    }
}
