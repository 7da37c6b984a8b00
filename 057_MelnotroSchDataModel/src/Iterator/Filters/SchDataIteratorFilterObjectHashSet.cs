/*
 * Passes objects whose object id is in a HashSet fixed at construction.
 */
using System;
using System.Collections.Generic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterObjectHashSet : SchDataIteratorFilterAbstract
	{
		public SchDataIteratorFilterObjectHashSet(HashSet<TObjectId> objectSet)
		{
			// A null set is rejected here, so ObjectPassFilter never needs to check for it.
			this.objectSet = objectSet ?? throw new ArgumentNullException();
		}

		public override bool ObjectPassFilter(ISchDataObject dataObject)
		{
			// A null object fails instead of throwing.
			return dataObject != null && objectSet.Contains(dataObject.GetObjectID());
		}

		private readonly HashSet<TObjectId> objectSet;
	}
}
