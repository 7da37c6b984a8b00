/*
 * Per-thread cache of iterators that look only at the container itself and keep objects whose ids
 * are in SchDataConsts.SpatialObjectSet.
 */
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator
{
	public class SchDataIteratorCacheSpatial : SchDataIteratorCacheBase
	{
		protected override void RegisterFilters(SchDataIterator iterator)
		{
			iterator.SetDepth(TLookupDepth.TLookupDepth_None);
			iterator.AddObjectIdFilter(SchDataConsts.SpatialObjectSet);
		}

		public static SchDataIterator AcquireIterator(ISchDataObject obj)
		{
			// Creates this thread's cache on first use, then takes the next iterator level.
			return GetCache().EnterIterator(obj);
		}

		public static void ReleaseIterator(SchDataIterator iterator)
		{
			// Uses the cache directly, so it must follow an AcquireIterator on the same thread.
			cache.LeaveIterator(iterator);
		}

		/// <summary>
		/// ThreadStatic gives each thread its own cache and nesting depth.
		/// </summary>
		[System.ThreadStatic]
		private static SchDataIteratorCacheSpatial cache = null;

		private static SchDataIteratorCacheSpatial GetCache()
		{
			return cache ?? (cache = new SchDataIteratorCacheSpatial());
		}
	}
}
