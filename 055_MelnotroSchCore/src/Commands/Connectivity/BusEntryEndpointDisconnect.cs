/*
 * Disconnects a bus entry endpoint from its buses, either all of them or the one given. For each
 * bus it runs BusDisconnect with this endpoint as the partner, so the bus removes only that link.
 * Only the disconnect-all path also runs the inherited PinBaseDisconnect logic for this id.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BusEntryEndpointDisconnect : PinBaseDisconnect
{
	private readonly Layer2Id busId;

	/// <summary>
	/// This single-id form leaves busId Empty, so Execute disconnects every bus.
	/// </summary>
	public BusEntryEndpointDisconnect(Layer2Id busEntryEndpointId)
		: this(busEntryEndpointId, Layer2Id.Empty)
	{
	}

	public BusEntryEndpointDisconnect(
		Layer2Id busEntryEndpointId,
		Layer2Id busId)
		: base(busEntryEndpointId)
	{
		this.busId = busId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is BusEntryEndpoint busEntryEndpoint)
		{
			if (busId == Layer2Id.Empty)
			{
				// disconnect all
				List<Layer2Id> busIds = busEntryEndpoint.DisconnectBuses();
				foreach (Layer2Id id in busIds)
				{
					BusDisconnect command = new BusDisconnect(id, ObjectId);
					command.Execute(editHandler);
				}

				// The inherited pin disconnect runs after the bus links are gone. The specific-bus
				// branch skips it.
				base.Execute(editHandler);
			}
			else
			{
				// passed bus reference
				if (busEntryEndpoint.DisconnectBus(busId))
				{
					BusDisconnect command = new BusDisconnect(busId, ObjectId);
					command.Execute(editHandler);
				}
			}
		}
	}
}
