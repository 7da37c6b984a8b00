using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Interfaces
{
	/// <summary>
	/// Takes each object a container walk finds that passes the filter.
	/// </summary>
	public interface ISchDataObjectProcessor
	{
		void ProcessObject(ISchDataObject obj, ISchDataObjectFilter filter);
	}
}
