/*
 * Implements a pin owned by a BusEntry that, besides its normal pin connection, records the ids of
 * the buses it touches, keeping each id at most once.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
	public class BusEntryEndpoint : PinBase
	{
		private List<Layer2Id> busesIds = new List<Layer2Id>();

		public BusEntryEndpoint(Layer2Id id) : base(id)
		{
		}

		public BusEntryEndpoint(BusEntryEndpoint busEntryEndpoint) : base(busEntryEndpoint)
		{
			busesIds.AddRange(busEntryEndpoint.busesIds);
		}

		/// <summary>
		/// Turns an existing pin into an endpoint, keeping the base pin state and seeding it with
		/// the given bus ids.
		/// </summary>
		internal BusEntryEndpoint(PinBase pin, IEnumerable<Layer2Id> busesIds) : base(pin)
		{
			this.busesIds.AddRange(busesIds);
		}

		public new BusEntry? OwnerObject => base.OwnerObject as BusEntry;

		public IReadOnlyList<Layer2Id> GetBusesIds()
		{
			return busesIds;
		}

		public bool HasConnectedBuses()
		{
			return busesIds.Count != 0;
		}

		public void ConnectBus(Layer2Id busId)
		{
			if (!busesIds.Contains(busId))
			{
				busesIds.Add(busId);
			}
		}

		public bool DisconnectBus(Layer2Id busId)
		{
			return busesIds.Remove(busId);
		}

		/// <summary>
		/// With ignoreBuses set, only the base pin connection counts; otherwise a connected bus
		/// counts too.
		/// </summary>
		public bool HasConnection(bool ignoreBuses)
		{
			if (ignoreBuses)
			{
				return HasConnection();
			}
			return HasConnection() || HasConnectedBuses();
		}

		/// <summary>
		/// Swaps in a new list, so the caller owns the returned ids and views taken earlier from
		/// GetBusesIds keep them.
		/// </summary>
		public List<Layer2Id> DisconnectBuses()
		{
			var ret = busesIds;
			busesIds = new List<Layer2Id>();
			return ret;
		}

		public override bool AllowToConnectEmptyConnection()
		{
			return false;
		}
	}
}
