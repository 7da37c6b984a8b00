/*
 * Disconnects a bus from bus entry endpoints, either all of them or the single endpoint given.
 * Each endpoint is told to drop its link back, with the bus id as its partner. In the
 * disconnect-all case the inherited connection disconnect then runs with every partner id Empty.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BusDisconnect : ConnectionDisconnect
{
	private readonly Layer2Id busEntryEndpointId;

	public BusDisconnect(Layer2Id busId)
		: this(busId, Layer2Id.Empty)
	{
	}

	public BusDisconnect(
		Layer2Id busId,
		Layer2Id busEntryEndpointId)
		: base(busId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty)
	{
		this.busEntryEndpointId = busEntryEndpointId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is Bus bus)
		{
			if (busEntryEndpointId == Layer2Id.Empty)
			{
				// disconnect all
				List<Layer2Id> busEntryEndplointIds = bus.DisconnectBusEntryEndpoints();
				foreach (Layer2Id id in busEntryEndplointIds)
				{
					BusEntryEndpointDisconnect command = new BusEntryEndpointDisconnect(id, ObjectId);
					command.Execute(editHandler);
				}

				// Runs only after the endpoint links are removed. The specific-endpoint branch
				// never reaches it.
				base.Execute(editHandler);
			}
			else
			{
				// passed busentry endpoint reference
				if (bus.DisconnectBusEntryEndpoint(busEntryEndpointId))
				{
					BusEntryEndpointDisconnect command = new BusEntryEndpointDisconnect(busEntryEndpointId, ObjectId);
					command.Execute(editHandler);
				}
			}
		}
	}
}
