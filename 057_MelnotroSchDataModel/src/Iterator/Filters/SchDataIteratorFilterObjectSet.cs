/*
 * Passes non-null objects whose object id is among the values of a TObjectSet fixed at
 * construction.
 */
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public sealed class SchDataIteratorFilterObjectSet : SchDataIteratorFilterAbstract
	{
		public SchDataIteratorFilterObjectSet(TObjectSet objectSet)
		{
			this.objectSet = objectSet;
		}

		public override bool ObjectPassFilter(ISchDataObject argObj)
		{
			return argObj != null && objectSet.ContainsValue(argObj.GetObjectID());
		}

		private TObjectSet objectSet;
	}
}
