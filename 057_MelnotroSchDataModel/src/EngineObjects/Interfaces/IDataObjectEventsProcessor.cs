using Melnotro.Sch.DataModel.Events.Interfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Interfaces
{
	/// <summary>
	/// An engine object that reacts to the events its data object goes through, such as import and
	/// export.
	/// </summary>
	public interface IDataObjectEventsProcessor
	{
		bool HandleEvent(int code, ISchDataEvent schDataEvent);
	}
}
