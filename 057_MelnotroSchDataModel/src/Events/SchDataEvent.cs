/*
 * Stateless base class that every event type here derives from.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataEvent : ISchDataEvent
{
    public SchDataEvent() { }
}
