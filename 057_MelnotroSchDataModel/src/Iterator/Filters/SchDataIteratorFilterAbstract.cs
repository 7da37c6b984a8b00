/*
 * Base type for iterator filters: one abstract pass/fail test plus a shared bool-to-ordinal
 * helper.
 */
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public abstract class SchDataIteratorFilterAbstract : ISchDataIteratorFilter
	{
		public abstract bool ObjectPassFilter(ISchDataObject dataObject);

		public static int BoolToInt(bool value)
		{
			return value ? 1 : 0;
		}
	}
}
