/*
 * Implements a Connection of type eBus that also tracks the ids of bus entry endpoints attached to
 * it, keeping each id at most once.
 */
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design;

public class Bus : Connection
{
    public new ISchDataBus SchData => base.SchData as ISchDataBus;

    private readonly List<Layer2Id> busEntryEndpointsIds = new List<Layer2Id>();

    public Bus(Layer2Id id) : base(id)
    {
    }

    public Bus(Bus bus) : base(bus)
    {
        busEntryEndpointsIds.AddRange(bus.busEntryEndpointsIds);
    }

    public IReadOnlyList<Layer2Id> GetBusEntryEndpointsIds()
    {
        return busEntryEndpointsIds;
    }

    public void ConnectBusEntryEndpoint(Layer2Id busEntryEndpointId)
    {
        if (!busEntryEndpointsIds.Contains(busEntryEndpointId))
        {
            busEntryEndpointsIds.Add(busEntryEndpointId);
        }
    }

    public bool DisconnectBusEntryEndpoint(Layer2Id busEntryEndpointId)
    {
        return busEntryEndpointsIds.Remove(busEntryEndpointId);
    }

    /// <summary>
    /// The field is readonly, so it is copied and then cleared in place. Views returned earlier by
    /// GetBusEntryEndpointsIds therefore become empty, while the caller's copy keeps the ids.
    /// </summary>
    public List<Layer2Id> DisconnectBusEntryEndpoints()
    {
        var ret = new List<Layer2Id>(busEntryEndpointsIds);
        busEntryEndpointsIds.Clear();
        return ret;
    }

    public override ConnectionType GetConnectionType()
    {
        return ConnectionType.eBus;
    }

    public override void Accept(ISchObjectVisitor visitor)
    {
        visitor.Visit(this);
    }
}
