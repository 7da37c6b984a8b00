/*
 * Holds the filters an iterator applies. An object passes only if every listed filter accepts it,
 * so an empty list passes everything. The custom filter is kept apart from the list;
 * ObjectPassFilters never consults it and Clear leaves it in place, so it is tested only through
 * ObjectPassCustomFilter. The list can also be queried for part-related filters.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterList
	{
		public SchDataIteratorFilterList()
		{
			customFilter = null;
			filterList = new List<SchDataIteratorFilterAbstract>();
		}

		public void Add(SchDataIteratorFilterAbstract argFilter)
		{
			filterList.Add(argFilter);
		}

		public void Clear()
		{
			filterList.Clear();
		}

		public bool ObjectPassCustomFilter(SchDataObject obj)
		{
			// With no custom filter set, every object passes.
			return customFilter == null || customFilter.ObjectPassFilter(obj);
		}

		public bool ObjectPassFilters(SchDataObject obj)
		{
			// Filters run in the order they were added, and the loop stops at the first rejection.
			foreach (SchDataIteratorFilterAbstract filter in filterList)
			{
				if (!filter.ObjectPassFilter(obj))
				{
					return false;
				}
			}

			return true;
		}

		public void SetCustom(ISchDataIteratorFilter argFilter)
		{
			customFilter = argFilter;
		}

		public bool ContainsCurrentPartPrimitivesFilter()
		{
			return filterList.OfType<SchDataIteratorFilterCurrentPartPrimitives>().Any();
		}

		/// <summary>
		/// Reports the first part primitives filter with a real part id. Filters built with -1,
		/// which ignore the part, are skipped. Returns -1 and false if none qualifies.
		/// </summary>
		public bool ContainsPartPrimitivesFilter(out int partId)
		{
			foreach (SchDataIteratorFilterAbstract filter in filterList)
			{
				if (filter is SchDataIteratorFilterPartPrimitives partPrimitive)
				{
					partId = partPrimitive.GetPartId();
					if (partId != -1)
					{
						return true;
					}
				}
			}

			partId = -1;
			return false;
		}

		private ISchDataIteratorFilter customFilter = null;
		private List<SchDataIteratorFilterAbstract> filterList;
	}
}
