/*
 * Links a bus entry endpoint and a bus in both directions. Neither object changes unless both ids
 * resolve to objects of the expected types.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BusEntryEndpointBusConnect : ConnectObjects
{
	private readonly Layer2Id busEntryEndpointId;
	private readonly Layer2Id busId;

	public BusEntryEndpointBusConnect(
		Layer2Id busEntryEndpointId,
		Layer2Id busId)
	{
		this.busEntryEndpointId = busEntryEndpointId;
		this.busId = busId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(busEntryEndpointId) is BusEntryEndpoint busEntryEndpoint)
		{
			if (editHandler.GetObject(busId) is Bus bus)
			{
				// The endpoint records the bus first, and then the bus records the endpoint.
				busEntryEndpoint.ConnectBus(busId);
				bus.ConnectBusEntryEndpoint(busEntryEndpointId);
			}
		}
	}
}
