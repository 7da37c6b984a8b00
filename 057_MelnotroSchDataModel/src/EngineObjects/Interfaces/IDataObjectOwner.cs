using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.EngineObjects.Interfaces
{
	/// <summary>
	/// An engine object that keeps its state in a data object of the data model.
	/// </summary>
	public interface IDataObjectOwner
	{
		ISchDataObject GetDataObject();
	}
}
