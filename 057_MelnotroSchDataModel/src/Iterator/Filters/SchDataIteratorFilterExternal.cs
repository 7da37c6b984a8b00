/*
 * Adapts any ISchDataIteratorFilter to the abstract filter type, so it can sit in a
 * SchDataIteratorFilterList.
 */
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public sealed class SchDataIteratorFilterExternal : SchDataIteratorFilterAbstract
	{
		public SchDataIteratorFilterExternal(ISchDataIteratorFilter filter)
		{
			this.filter = filter;
		}

		public override bool ObjectPassFilter(ISchDataObject container)
		{
			// Delegates directly with no null check on the wrapped filter.
			return filter.ObjectPassFilter(container);
		}

		private readonly ISchDataIteratorFilter filter;
	}
}
