using System.Collections.Generic;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Iterator
{
	/// <summary>
	/// Iteration asked of a data object directly.
	/// </summary>
	public static class SchIteratorExtensions
	{
		/// <summary>
		/// The engine objects of this kind held by the data object's owner at the given depth.
		/// </summary>
		public static IEnumerable<T> GetObjects<T>(this ISchDataObject container, TLookupDepth depth, TObjectId objectId)
		{
			return SchIterator.GetObjects<T>(container, depth, objectId);
		}

		/// <summary>
		/// The engine objects of these kinds held by the data object's owner at the given depth.
		/// </summary>
		public static IEnumerable<T> GetObjects<T>(this ISchDataObject container, TLookupDepth depth, TObjectSet objectSet)
		{
			return new SchIterator(container, depth, objectSet).GetObjects<T>();
		}
	}
}
