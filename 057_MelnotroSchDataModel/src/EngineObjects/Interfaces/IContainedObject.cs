namespace Melnotro.Sch.DataModel.EngineObjects.Interfaces
{
	/// <summary>
	/// An engine object that lives in a container and wraps a data object.
	/// </summary>
	public interface IContainedObject
	{
	}
}
