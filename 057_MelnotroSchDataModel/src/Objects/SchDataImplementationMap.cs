using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The pin map of an implementation: its map definers are its children.
	/// </summary>
	public class SchDataImplementationMap : SchDataContainer
	{
		public SchDataImplementationMap(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public IEnumerable<SchDataMapDefiner> GetMapDefiners()
		{
			for (int i = 0; i < Count(); i++)
			{
				if (GetAt(i) is SchDataMapDefiner definer)
				{
					yield return definer;
				}
			}
		}

		/// <summary>
		/// The model pins of the given component pins, in their order, separated by "|". A pin the
		/// map does not name maps to itself; a pin mapped to several model pins gives them all,
		/// separated by ",".
		/// </summary>
		public string MapAsString(IEnumerable<string> pinIds)
		{
			var definers = new Dictionary<string, SchDataMapDefiner>();
			foreach (SchDataMapDefiner definer in GetMapDefiners())
			{
				if (!definers.ContainsKey(definer.GetDesignatorInterface()))
				{
					definers.Add(definer.GetDesignatorInterface(), definer);
				}
			}
			return string.Join("|", pinIds.Select(pinId =>
			{
				if (!definers.TryGetValue(pinId ?? string.Empty, out SchDataMapDefiner definer))
				{
					return pinId;
				}
				var designators = definer.GetDesignatorImplementation();
				return string.Join(",", Enumerable.Range(0, designators.GetCount()).Select(designators.GetValue));
			}));
		}
	}
}
