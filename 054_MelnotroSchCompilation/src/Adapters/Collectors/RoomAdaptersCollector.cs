/*
 * Collects the room of each component class adapter that has one, skipping null rooms, keeping the
 * input order, and returning a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
	public class RoomAdaptersCollector
	{
		private readonly IReadOnlyList<ComponentClassAdapter> componentClassAdapters;

		public RoomAdaptersCollector(IReadOnlyList<ComponentClassAdapter> componentClassAdapters)
		{
			this.componentClassAdapters = componentClassAdapters;
		}

		public IReadOnlyList<RoomAdapter> CollectRoomAdapters()
		{
			return componentClassAdapters.Where(cca => cca.Room != null).Select(cca => cca.Room).ToList();
		}
	}
}
