using Melnotro.Sch.DataModel.Iterator.Filters;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Interfaces
{
	/// <summary>
	/// What a container needs to walk its children for an iterator: how deep to go and which
	/// filters a child must pass.
	/// </summary>
	public interface ISchDataObjectFilter
	{
		TLookupDepth Depth { get; }

		SchDataIteratorFilterList FilterList { get; }
	}
}
